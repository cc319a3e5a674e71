using UnityEngine;

/// <summary>
/// This class is used to show a fade flash transition, like a camera flash.
/// </summary>
public class Flash : MonoBehaviour
{
	// Delegate
	public delegate void OnStateCompleted();

	// Enum
	public enum eState
	{
		IDLE = 0,
		FADE_IN,
		FADE_OUT
	}

	// Constants
	protected const float TIME_FADE_IN = 0.5f;
	protected const float TIME_FADE_OUT = 1f;

	// Members
	[SerializeField]
	protected Renderer m_FlashAsset = null;

	[SerializeField]
	private float m_TimeFadeIn = TIME_FADE_IN;
	[SerializeField]
	private float m_TimeFadeOut = TIME_FADE_OUT;
	[SerializeField]
	private InterpolationAnimation.EaseInOutType m_EaseType = InterpolationAnimation.EaseInOutType.Cubique;

	protected float m_Timer = 0f;

	protected eState m_CurrentState = eState.IDLE;
	protected OnStateCompleted m_OnFadeInCompleted = null;
	protected OnStateCompleted m_OnFadeOutCompleted = null;

	protected bool m_IsFlashing = false;

	// ------------------------------------------------------------------------
	// Properties
	// ------------------------------------------------------------------------
	public float TimeFadeIn
	{
		get { return m_TimeFadeIn; }
		set { m_TimeFadeIn = value; }
	}

	public float TimeFadeOut
	{
		get { return m_TimeFadeOut; }
		set { m_TimeFadeOut = value; }
	}

	public InterpolationAnimation.EaseInOutType EaseType
	{
		get { return m_EaseType; }
		set { m_EaseType = value; }
	}

	// ------------------------------------------------------------------------
	// Event Listeners
	// ------------------------------------------------------------------------
	protected virtual void OnDestroy()
	{
		m_FlashAsset = null;
		m_OnFadeInCompleted = null;
		m_OnFadeOutCompleted = null;
	}

	// ------------------------------------------------------------------------
	/// <summary>
	/// Called every frame. If no fade is in progress, it won't execute the code.
	/// Decrease the timer with Time.deltaTime.
	/// </summary>
	// ------------------------------------------------------------------------
	protected virtual void Update()
	{
		// While paused, the timer is frozen, so fades resume where they stopped.
		if(PauseManager.Instance.IsPaused)
			return;

		// If not currently flashing, then don't do anything
		// Else, decrease the timer by the time since the last frame
		if(m_CurrentState != eState.IDLE)
		{
			m_Timer -= Time.deltaTime;

			// If there's no time left, complete the current fade
			if(m_Timer <= 0f)
			{
				if(m_CurrentState == eState.FADE_IN)
					OnFadeInCompleted();
				else if(m_CurrentState == eState.FADE_OUT)
					OnFadeOutCompleted();
			}
			else // There's still time left and we need to interpolate
			{
				// Apply fading effect
				if(m_CurrentState == eState.FADE_IN)
				{
					// Both fades use the chosen ease curve, Cubique unless set otherwise.
					float ratio = InterpolationAnimation.GetInterpolationRatio(0f, m_TimeFadeIn, m_TimeFadeIn - m_Timer, m_EaseType);
					SetAlpha(ratio);
				}
				else if(m_CurrentState == eState.FADE_OUT)
				{
					float ratio = InterpolationAnimation.GetInterpolationRatio(0f, m_TimeFadeOut, m_TimeFadeOut - m_Timer, m_EaseType);
					// Fade out goes from alpha 1 to 0. Example: with 1s out and 0.25s left, the
					// ratio is eased from 0.75.
					SetAlpha(1f - ratio);
				}
			}
		}
	}

	// ------------------------------------------------------------------------
	/// <summary>
	/// This function will make a flash effect, with a double fade animation.
	/// </summary>
	// ------------------------------------------------------------------------
	public virtual void Play(OnStateCompleted onFadeInComplete = null, OnStateCompleted onFadeOutComplete = null)
	{
		// If the fade out time isn't 0
		// but the fade in is, force the system to start on the fade out.
		if(m_TimeFadeOut != 0f && m_TimeFadeIn == 0f)
		{
			m_Timer = m_TimeFadeOut;
			m_CurrentState = eState.FADE_OUT;
			SetAlpha(1f);
		}
		else
		{
			// Set the new timer
			m_Timer = m_TimeFadeIn;
			m_CurrentState = eState.FADE_IN;
			SetAlpha(0f);
		}

		// Start the flash

		if(m_FlashAsset != null)
			m_FlashAsset.enabled = true;

		// m_IsFlashing makes the fade-in go on into the fade-out when it completes.
		m_IsFlashing = true;
		m_OnFadeInCompleted = onFadeInComplete;
		m_OnFadeOutCompleted = onFadeOutComplete;
	}

	// ------------------------------------------------------------------------
	/// <summary>
	/// This function will fade out and call a function when it's done.
	/// </summary>
	/// <param name="time">Duration of the fade out.</param>
	/// <param name="onFadeOutComplete">Callback called when the fade out is completed.</param>
	// ------------------------------------------------------------------------
	public virtual void FadeOut(float time, OnStateCompleted onFadeOutComplete = null)
	{
		// Unlike Play, this doesn't enable the renderer or change m_IsFlashing, and it overwrites
		// the stored fade-out time.
		SetAlpha(1f);
		m_OnFadeOutCompleted = onFadeOutComplete;
		m_TimeFadeOut = time;
		m_CurrentState = eState.FADE_OUT;
		m_Timer = time;
	}

	// ------------------------------------------------------------------------
	/// <summary>
	/// This function will fade in and call a function when it's done.
	/// </summary>
	/// <param name="time">Duration of the fade in.</param>
	/// <param name="onFadeInComplete">Callback called when the fade in is completed.</param>
	// ------------------------------------------------------------------------
	public virtual void FadeIn(float time, OnStateCompleted onFadeInComplete = null)
	{
		SetAlpha(0f);
		m_OnFadeInCompleted = onFadeInComplete;
		m_TimeFadeIn = time;
		m_CurrentState = eState.FADE_IN;
		m_Timer = time;
		// A single fade-in ends idle at full alpha instead of going on into a fade-out.
		m_IsFlashing = false;
	}

	// ------------------------------------------------------------------------
	/// <summary>
	/// This function will stop the flash current process and reset the asset.
	/// </summary>
	// ------------------------------------------------------------------------
	public virtual void Stop()
	{
		m_Timer = 0f;
		m_CurrentState = eState.IDLE;

		// Stop the flash

		if(m_FlashAsset != null)
			m_FlashAsset.enabled = false;

		m_OnFadeInCompleted = null;
		m_OnFadeOutCompleted = null;
	}

	// ------------------------------------------------------------------------
	/// <summary>
	/// This function actually modifie the material's alpha.
	/// </summary>
	/// <param name="alpha">Alpha.</param>
	// ------------------------------------------------------------------------
	protected virtual void SetAlpha(float alpha)
	{
		// Only the alpha changes. Accessing .material gives this renderer its own material
		// instance.
		if(m_FlashAsset != null && m_FlashAsset.material != null && m_FlashAsset.material.HasProperty("_Color"))
			m_FlashAsset.material.color = new Color(m_FlashAsset.material.color.r, m_FlashAsset.material.color.g, m_FlashAsset.material.color.b, alpha);
	}

	// ------------------------------------------------------------------------
	/// <summary>
	/// This function is called by Update when the fade in time is over.
	/// If flashing, it starts the fade out; otherwise it goes back to idle.
	/// </summary>
	// ------------------------------------------------------------------------
	protected virtual void OnFadeInCompleted()
	{
		SetAlpha(1f);

		// The state is set before the callback runs, so a callback that calls Play or Stop takes
		// effect. The callback is then cleared, which also drops any callback set from within it.
		if(m_IsFlashing)
		{
			m_CurrentState = eState.FADE_OUT;
			m_Timer = m_TimeFadeOut;
		}
		else
			m_CurrentState = eState.IDLE;

		if(m_OnFadeInCompleted != null)
			m_OnFadeInCompleted();
		
		m_OnFadeInCompleted = null;
	}

	// ------------------------------------------------------------------------
	/// <summary>
	/// This function is called by Update when the fade out time is over.
	/// It goes back to idle.
	/// </summary>
	// ------------------------------------------------------------------------
	protected virtual void OnFadeOutCompleted()
	{
		SetAlpha(0f);
		m_CurrentState = eState.IDLE;

		// The callback is cleared after running, so it fires at most once.
		if(m_OnFadeOutCompleted != null)
			m_OnFadeOutCompleted();

		m_OnFadeOutCompleted = null;
	}
}
