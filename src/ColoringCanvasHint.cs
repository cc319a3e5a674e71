/*
 * Fades the alpha of this object's renderer material in a repeating cycle: a wait, then a fade
 * from m_StartAlpha to m_EndAlpha, then a fade back, then the wait again. Awake creates the three
 * timers and chains their done callbacks into that loop, and Update ticks them every frame.
 * StartHint enters the loop at the fade-in. StopHint halts all three timers and sets the alpha to
 * zero. The timers only exist after Awake, so StartHint does nothing before then and StopHint only
 * clears the alpha.
 */
using UnityEngine;

public class ColoringCanvasHint : MonoBehaviour
{
	#region constants
	
	protected const string DEFAULT_MASK_LAYER = "Mask";
	protected const float DEFAULT_FADE_IN_TIME = 1.0f;
	protected const float DEFAULT_FADE_OUT_TIME = 1.0f;
	protected const float DEFAULT_HINT_WAITING_TIME = 0.0f;
	
	#endregion
	
	#region serialized fields
	
	/// <summary>
	/// Sorting layer for this mask.
	/// </summary>
	[SerializeField]
	protected string m_MaskLayer = DEFAULT_MASK_LAYER;
	
	/// <summary>
	/// Seconds the fade-in takes; FadeInHint also divides by this value to get its progress.
	/// </summary>
	[SerializeField]
	protected float m_FadeInDuration = DEFAULT_FADE_IN_TIME;
	
	[SerializeField]
	protected float m_FadeOutDuration = DEFAULT_FADE_OUT_TIME;

	/// <summary>
	/// Alpha reached at the end of the fade-in, and where the fade-out begins.
	/// </summary>
	[SerializeField]
	protected float m_EndAlpha = 1.0f;

	/// <summary>
	/// Pause in seconds between the end of a fade-out and the next fade-in.
	/// </summary>
	[SerializeField]
	protected float m_HintWaitingTime = DEFAULT_HINT_WAITING_TIME;
	
	/// <summary>
	/// Alpha at the start of the fade-in and at the end of the fade-out; StopHint uses zero
	/// instead.
	/// </summary>
	[SerializeField]
	protected float m_StartAlpha = 0.0f;
	
	#endregion
	
	#region protected fields
	
	protected Timer m_HintFadeInTimer;
	protected Timer m_HintFadeOutTimer;
	
	/// <summary>
	/// Only FadeOutDone starts this timer, so the first cycle after StartHint has no wait before
	/// it.
	/// </summary>
	protected Timer m_MaskHintWait = null;
	
	#endregion
	
	#region Monobehaviour methods
	
	protected virtual void Awake()
	{
		InitMask();
		
		// Durations are read once here, but the fade methods divide by the live fields, so
		// changing a duration after Awake skews the fade ratio.
		m_HintFadeInTimer = new Timer(m_FadeInDuration);
		m_HintFadeOutTimer = new Timer(m_FadeOutDuration);
		m_MaskHintWait = new Timer(m_HintWaitingTime);
		m_MaskHintWait.m_OnDone += WaitingDone;
		m_HintFadeInTimer.m_OnDone += FadeInDone;
		m_HintFadeOutTimer.m_OnDone += FadeOutDone;
		m_HintFadeInTimer.m_OnUpdate += FadeInHint;
		m_HintFadeOutTimer.m_OnUpdate += FadeOutHint;

		// Begins hidden with every timer stopped until StartHint is called.
		StopHint();
	}
	
	protected virtual void Update()
	{
		// Each frame feeds time to all three timers; their update and done callbacks carry out the
		// fades and the hand-offs between them.
		m_MaskHintWait.Update();
		m_HintFadeInTimer.Update();
		m_HintFadeOutTimer.Update();
	}
	
	#endregion
	
	public virtual void StartHint()
	{
		if (m_HintFadeInTimer != null)
		{
			m_HintFadeInTimer.Start();
		}
	}
	
	public virtual void StopHint()
	{
		if (m_HintFadeInTimer != null)
		{
			m_HintFadeInTimer.Stop();
		}
		
		if (m_HintFadeOutTimer != null)
		{
			m_HintFadeOutTimer.Stop();
		}
		
		if (m_MaskHintWait != null)
		{
			m_MaskHintWait.Stop();
		}
		
		// Forces alpha to zero, not to m_StartAlpha, so the mask is invisible after a stop.
		UpdateMaskAlpha(0);
	}
	
	/// <summary>
    /// Updates the mask alpha value.
    /// </summary>
    protected void UpdateMaskAlpha(float alphaValue)
    {
        // Only the alpha channel changes and the RGB is kept; Renderer.material gives this
        // renderer its own material instance.
        if (GetComponent<Renderer>() != null && GetComponent<Renderer>().material !=  null)
        {
            GetComponent<Renderer>().material.color = new Color(GetComponent<Renderer>().material.color.r, GetComponent<Renderer>().material.color.g, 
			                                                    GetComponent<Renderer>().material.color.b, alphaValue);
        }
    }
	
	/// <summary>
    /// Inits the mask.
    /// </summary>
    protected virtual void InitMask()
    {
        // Sets gameObject.layer by name, which is the object's layer rather than a sorting layer.
        gameObject.layer = LayerMask.NameToLayer(m_MaskLayer);
    }
	
	 /// <summary>
    /// Fades the hint in.
    /// </summary>
    protected virtual void FadeInHint()
    {
        // Progress is 1 − TimeLeft/duration. For a 1 s fade with 0.25 s left the ratio is 0.75, so
        // with the defaults 0 and 1 the alpha is 0.75. Mathf.Lerp clamps the ratio to 0..1.
        float alpha = Mathf.Lerp(m_StartAlpha, m_EndAlpha, (1 - m_HintFadeInTimer.TimeLeft / m_FadeInDuration));
        UpdateMaskAlpha(alpha);
    }
	
	/// <summary>
    /// Fades the hint out.
    /// </summary>
    protected virtual void FadeOutHint()
    {
        // Mirror of the fade-in that goes from the end alpha back to the start alpha. With the
        // defaults and 0.25 s left of 1 s, the alpha is 0.25.
        float alpha = Mathf.Lerp(m_EndAlpha, m_StartAlpha, (1 - m_HintFadeOutTimer.TimeLeft / m_FadeOutDuration));
        UpdateMaskAlpha(alpha);
    }
	
	/// <summary>
    /// Occurs when the waiting timer has lapsed.
    /// </summary>
    protected virtual void WaitingDone()
    {
        m_MaskHintWait.Stop();
        
        m_HintFadeInTimer.Start();
    }
	
	/// <summary>
    /// Occurs when the fade in timer has lapsed.
    /// </summary>
    protected virtual void FadeInDone()
    {
        // Fade-in finished, so the fade-out starts at once with no hold at full alpha.
        m_HintFadeOutTimer.Start();
    }
	
	/// <summary>
    /// Occurs when the fade out timer has lapsed.
    /// </summary>
    protected virtual void FadeOutDone()
    {
        // Closes the loop; after the wait, WaitingDone starts the fade-in again.
        m_MaskHintWait.Start();
    }
}
