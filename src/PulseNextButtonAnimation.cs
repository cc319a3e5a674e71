using UnityEngine;

/// <summary>
/// Prompts the player to go on: while the next button is shown, it gives a short scale pulse
/// every few seconds. PausePrompt stops the prompting (and any pulse under way) until the button
/// is shown again.
/// </summary>
public class PulseNextButtonAnimation : MonoBehaviour
{
	#region Inspector Members
	[SerializeField]
	protected float m_TimeBetweenPrompts = 3.0f;

	[SerializeField]
	protected float m_PromptDuration = 0.5f;

	[SerializeField]
	protected float m_PromptScale = 1.2f;
	#endregion

	#region Members
	protected Vector3 m_NormalScale = Vector3.one;
	protected bool m_HasNormalScale = false;
	protected bool m_IsPrompting = false;
	protected float m_WaitTimer = 0f;
	/// <summary>
	/// Time into the current pulse; negative when no pulse is playing.
	/// </summary>
	protected float m_PulseTimer = -1f;
	#endregion

	#region Mono
	protected void OnEnable()
	{
		if (!m_HasNormalScale)
		{
			m_NormalScale = transform.localScale;
			m_HasNormalScale = true;
		}
		m_IsPrompting = true;
		m_WaitTimer = m_TimeBetweenPrompts;
		m_PulseTimer = -1f;
	}

	protected void Update()
	{
		if (!m_IsPrompting)
		{
			return;
		}

		if (m_PulseTimer < 0f)
		{
			m_WaitTimer -= Time.deltaTime;
			if (m_WaitTimer <= 0f)
			{
				m_PulseTimer = 0f;
			}
			return;
		}

		m_PulseTimer += Time.deltaTime;
		if (m_PulseTimer >= m_PromptDuration)
		{
			transform.localScale = m_NormalScale;
			m_PulseTimer = -1f;
			m_WaitTimer = m_TimeBetweenPrompts;
			return;
		}

		float ratio = m_PulseTimer / m_PromptDuration;
		float swell = ratio < 0.5f ? ratio * 2f : (1f - ratio) * 2f;
		transform.localScale = m_NormalScale * Mathf.Lerp(1f, m_PromptScale, swell);
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Stops prompting and puts the button back at its normal scale.
	/// </summary>
	public void PausePrompt()
	{
		if (m_HasNormalScale)
		{
			transform.localScale = m_NormalScale;
		}
		m_IsPrompting = false;
		m_PulseTimer = -1f;
	}
	#endregion
}
