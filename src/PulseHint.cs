using UnityEngine;

/// <summary>
/// Hint on an item: its scale pulses and a flash sprite over it blinks, until StopPulsing. With
/// flashOnly the scale stays still; with flashFade the flash fades in and out smoothly instead of
/// blinking, and stopping fades it out rather than hiding it at once.
/// </summary>
public class PulseHint : MonoBehaviour
{
	#region Inspector Members
	/// <summary>
	/// The flash drawn over the item; may be left empty for a scale-only hint.
	/// </summary>
	[SerializeField]
	protected Renderer m_Flash;

	[SerializeField]
	protected float m_PulseScale = 1.1f;

	/// <summary>
	/// Length of one pulse (swell and back, flash on and off).
	/// </summary>
	[SerializeField]
	protected float m_PulsePeriod = 1.0f;

	[SerializeField]
	protected float m_FadeOutTime = 0.25f;
	#endregion

	#region Members
	protected Vector3 m_NormalScale = Vector3.one;
	protected bool m_IsPulsing = false;
	protected bool m_FlashOnly = false;
	protected bool m_FlashFade = false;
	protected float m_Timer = 0f;
	/// <summary>
	/// Time left of the fade-out after StopPulsing(true); no fade when zero.
	/// </summary>
	protected float m_FadeOutTimer = 0f;
	protected float m_FadeOutStartAlpha = 0f;
	#endregion

	#region Public Methods
	public void StartPulsing(bool flashOnly = false, bool flashFade = false)
	{
		if (!m_IsPulsing)
		{
			m_NormalScale = transform.localScale;
		}
		m_IsPulsing = true;
		m_FlashOnly = flashOnly;
		m_FlashFade = flashFade;
		m_Timer = 0f;
		m_FadeOutTimer = 0f;

		if (m_Flash != null)
		{
			SetFlashAlpha(0f);
			m_Flash.enabled = true;
		}
	}

	public void StopPulsing(bool flashFade = false)
	{
		if (m_IsPulsing)
		{
			transform.localScale = m_NormalScale;
		}
		m_IsPulsing = false;

		if (m_Flash == null)
		{
			return;
		}

		if (flashFade && m_FadeOutTime > 0f)
		{
			m_FadeOutStartAlpha = m_Flash.material.color.a;
			m_FadeOutTimer = m_FadeOutTime;
		}
		else
		{
			m_FadeOutTimer = 0f;
			SetFlashAlpha(0f);
			m_Flash.enabled = false;
		}
	}
	#endregion

	#region Mono
	protected void Update()
	{
		if (m_FadeOutTimer > 0f)
		{
			m_FadeOutTimer -= Time.deltaTime;
			if (m_FadeOutTimer <= 0f)
			{
				m_FadeOutTimer = 0f;
				SetFlashAlpha(0f);
				m_Flash.enabled = false;
			}
			else
			{
				SetFlashAlpha(m_FadeOutStartAlpha * m_FadeOutTimer / m_FadeOutTime);
			}
		}

		if (!m_IsPulsing)
		{
			return;
		}

		m_Timer = (m_Timer + Time.deltaTime) % m_PulsePeriod;
		float ratio = m_Timer / m_PulsePeriod;
		// 0 -> 1 -> 0 over one period.
		float wave = 0.5f * (1f - Mathf.Cos(ratio * 2f * Mathf.PI));

		if (!m_FlashOnly)
		{
			transform.localScale = m_NormalScale * Mathf.Lerp(1f, m_PulseScale, wave);
		}

		if (m_Flash != null)
		{
			SetFlashAlpha(m_FlashFade ? wave : (ratio < 0.5f ? 1f : 0f));
		}
	}
	#endregion

	#region Helpers
	protected void SetFlashAlpha(float alpha)
	{
		Color color = m_Flash.material.color;
		color.a = alpha;
		m_Flash.material.color = color;
	}
	#endregion
}
