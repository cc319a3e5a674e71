using UnityEngine;

/// <summary>
/// Draws the eye to an object: after a delay its scale swells and shrinks back, again and again
/// with a pause between pulses, until StopPulse.
/// </summary>
public class PulseObject : MonoBehaviour
{
	#region Inspector Members
	/// <summary>
	/// Peak scale of a pulse, relative to the normal scale.
	/// </summary>
	[SerializeField]
	protected float m_PulseScale = 1.15f;

	[SerializeField]
	protected float m_PulseDuration = 0.5f;

	[SerializeField]
	protected float m_TimeBetweenPulses = 1.0f;
	#endregion

	#region Members
	protected Vector3 m_NormalScale = Vector3.one;
	protected bool m_IsPulsing = false;
	/// <summary>
	/// Time until the next pulse begins; the pulse plays once it is zero or below.
	/// </summary>
	protected float m_WaitTimer = 0f;
	protected float m_PulseTimer = 0f;
	#endregion

	#region Public Methods
	/// <summary>
	/// Starts pulsing after the given delay, around the object's current scale.
	/// </summary>
	public void StartPulse(float delay = 0f)
	{
		if (!m_IsPulsing)
		{
			m_NormalScale = transform.localScale;
		}
		m_IsPulsing = true;
		m_WaitTimer = delay;
		m_PulseTimer = 0f;
	}

	/// <summary>
	/// Stops pulsing; resetScale puts the object back at its normal scale at once.
	/// </summary>
	public void StopPulse(bool resetScale)
	{
		if (m_IsPulsing && resetScale)
		{
			transform.localScale = m_NormalScale;
		}
		m_IsPulsing = false;
	}
	#endregion

	#region Mono
	protected void Update()
	{
		if (!m_IsPulsing)
		{
			return;
		}

		if (m_WaitTimer > 0f)
		{
			m_WaitTimer -= Time.deltaTime;
			return;
		}

		m_PulseTimer += Time.deltaTime;
		if (m_PulseTimer >= m_PulseDuration)
		{
			transform.localScale = m_NormalScale;
			m_PulseTimer = 0f;
			m_WaitTimer = m_TimeBetweenPulses;
			return;
		}

		// Up to the peak in the first half of the pulse, back down in the second.
		float ratio = m_PulseTimer / m_PulseDuration;
		float swell = ratio < 0.5f ? ratio * 2f : (1f - ratio) * 2f;
		transform.localScale = m_NormalScale * Mathf.Lerp(1f, m_PulseScale, swell);
	}
	#endregion
}
