/*
 * Swings a needle back and forth between -1 and 1 along a horizontal track and counts the presses
 * that land while the needle is inside a trigger zone around the centre, which narrows as presses
 * succeed. Update advances the needle by time and direction until the required count is met.
 * RepositionIndicator reverses direction at the ends, snaps the needle to the centre when it
 * crosses it, and fades the glow, button and hint as the needle enters or leaves the zone. Fill
 * and Reset both recompute the zone width and push it to the zone's material, and Resume shows the
 * needle that Start hides.
 */
using UnityEngine;
using TelraTia.Extensions;

/// <summary>
/// Responsible of the ganme interactions.
/// </summary>
[ExecuteInEditMode]
public class PrecisionGauge : SubjectObserver, IGauge
{
	#region Inner classes
    public enum eGAUGE 
    {
		FILL,
    	PULSE,
		ENTERED_ZONE,
		LEFT_ZONE,
		INDICATOR_RECENTERED
    }
	#endregion // Inner classes

	#region Constants
	private const string SHADER_POSITION_KEY = "_Position";
	private const string SHADER_RANGE_KEY = "_Ratio";
	private const string LOOPING_SFX_KEY = "PrecisionGaugeLoopingSFX";
	private const float FADE_TIME = 0.15f;
	#endregion

	#region Fields
    /// <summary>
    /// Successful presses so far; CanScream and GetCurrentRatio both compare it against
    /// m_NbAirIntakesRequired.
    /// </summary>
    protected int m_CurrentNbAirIntakes = 0;

	[SerializeField]
	protected int m_NbAirIntakesRequired = 2;
	[SerializeField]
	[Header("GreenZone")]
	protected Renderer m_GaugeTriggerZone;
	[SerializeField]
	protected float m_GreenPosition = 0.75f;
	[SerializeField]
	protected float m_MaxRange = 0.2f;
	[SerializeField]
	protected float m_MinRange = 0.2f;
	/// <summary>
	/// Zone size in needle units; IsInZone accepts an absolute ratio up to twice this value.
	/// </summary>
	[SerializeField]
	protected float m_CurrentRange;
    [Header("Gauge Filling Indicator")]
    [SerializeField]
    protected GameObject m_GaugeIndicator;
    [SerializeField]
	protected Transform m_Center;
	[SerializeField]
	protected Transform m_Right;

	protected float m_Speed = 2f;
	protected float m_SpeedMultiplier = 1f;
	/// <summary>
	/// Direction of travel, flipped to -1 at the right end and back to 1 at the left end.
	/// </summary>
	protected float m_Sign = 1f;

	[SerializeField]
	[Header("Sounds")]
	private AudioClip m_LoopingSoundBegin;
	[SerializeField]
	private AudioClip m_LoopingSound;
	[SerializeField]
	private AudioClip m_LoopingSoundEnd;
	[SerializeField]
	private AudioClip m_NeedleEntersRange;
	
	protected float m_CurrentRatio = 0f;
	/// <summary>
	/// Speed factor multiplied by 4 after each success or reset and set back to 1 when the needle
	/// reaches an end; while it is not 1, the needle counts as outside the zone.
	/// </summary>
	protected float m_AfterFillBoost = 1f;

	protected bool m_Paused = false;
    /// <summary>
    /// Starts true, so if the first reposition finds the needle outside the zone it fades the glow
    /// out without playing the enter sound.
    /// </summary>
    protected bool m_EnteredZone = true;

    [Header("Glow reminder on button")]
    [SerializeField]
    protected ButtonSprite m_GlowEffect;

    [Header("Button")]
    [SerializeField]
    protected UIButton m_ScreamButton;

    [SerializeField] protected HintController m_Hint;
    #endregion
	
	#region Properties
	public float SpeedMultiplier 
    {
		get { return m_SpeedMultiplier; }
		set { m_SpeedMultiplier = value; }
	}
    #endregion

    #region Methods
    protected override void Start() 
	{
		base.Start();
		RepositionIndicator();
		CalculateNewRange();
		SetTriggerZone();
		
		// The looping sound is started only if an audio manager instance exists.
		if(!AudioManager.IsInstanceNull)
			AudioManager.Instance.PlayLoopingSFX(LOOPING_SFX_KEY, m_LoopingSoundBegin, m_LoopingSound, m_LoopingSoundEnd, AudioManager.Instance.SFXVolume, true);
		
		m_GaugeIndicator.SetActive(false);
	}
	
	protected virtual void Update()
	{
		if (PauseManager.Instance.IsPaused || m_Paused)
		{
			return;
		}
        
		// The needle moves only in play mode, since the component also runs in the editor; it is
		// still repositioned in the editor.
		if (Application.isPlaying)
        {
            if (m_CurrentNbAirIntakes < m_NbAirIntakesRequired)
            {
                // At the default speed 2 and multiplier 1 the needle moves 2 units per second, so
                // a sweep from -1 to 1 takes one second, or a quarter of that while the boost is
                // 4. Once the required intakes are counted, the needle stops.
                m_CurrentRatio += m_Speed * m_SpeedMultiplier * m_Sign * Time.deltaTime * m_AfterFillBoost;
            }
        }

        RepositionIndicator();
	}

	/// <summary>
	/// Determines whether this instance is in its trigger zone.
	/// </summary>
	/// <returns><c>true</c> if this instance is in trigger zone; otherwise, <c>false</c>.</returns>
	public bool IsInZone()
	{
		// With a range of 0.2 the needle is in the zone for absolute ratios up to 0.4, and only
		// once the boost is back to 1.
		return Mathf.Abs(m_CurrentRatio) <= 2 * m_CurrentRange && Mathf.Abs(m_AfterFillBoost) == 1f;
	}

	/// <summary>
	/// Determines whether the character can scream or not.
	/// </summary>
	/// <returns><c>true</c> if this instance can scream; otherwise, <c>false</c>.</returns>
	public bool CanScream()
	{
		return m_CurrentNbAirIntakes >= m_NbAirIntakesRequired;
	}
	
	public float GetCurrentRatio()
	{
		// Progress as a fraction: 3 of 6 intakes gives 0.5.
		return (float)m_CurrentNbAirIntakes / (float)m_NbAirIntakesRequired;
	}
	
	public void Pause()
	{
		m_Paused = true;
		AudioManager.Instance.StopLoopingSFX(LOOPING_SFX_KEY, false);
	}

	public void Resume()
	{
		m_Paused = false;
		AudioManager.Instance.PlayLoopingSFX(LOOPING_SFX_KEY, m_LoopingSoundBegin, m_LoopingSound, m_LoopingSoundEnd, AudioManager.Instance.SFXVolume, true);
		
		// Shows, on the first resume, the needle that Start hid.
		if (!m_GaugeIndicator.activeSelf)
		{
			m_GaugeIndicator.SetActive(true);
		}
	}

	/// <summary>
	/// Fills the air count.
	/// </summary>
	public bool Fill()
	{
		// The zone is checked before anything changes. A hit adds an intake and boosts the needle,
		// ENTERED_ZONE is sent whenever Fill runs with the count at or above the requirement, and
		// the zone is recomputed even on a miss.
		bool fill = IsInZone();
		
		if (fill) 
		{
			m_CurrentNbAirIntakes++;
			ApplyAfterFillBoost();
		}
		else
		{
			Debug.Log("NotInZone");
		}

		if(m_CurrentNbAirIntakes >= m_NbAirIntakesRequired) 
		{
			NotifyObservers(eGAUGE.ENTERED_ZONE);
		}

		CalculateNewRange();
		SetTriggerZone();

		return fill;
	}

	public void Reset()
	{
		// Does not clear the intake count; it sends LEFT_ZONE, speeds the needle away and redraws
		// the zone.
		NotifyObservers(eGAUGE.LEFT_ZONE);
		ApplyAfterFillBoost();
		CalculateNewRange();
		SetTriggerZone();
	}

	protected void ApplyAfterFillBoost()
	{
		// Multiplies rather than sets, so a second call before the needle reaches an end gives 16.
		m_AfterFillBoost *= 4;
        FadeOut();
    }

	protected void SetTriggerZone()
	{
		if (m_GaugeTriggerZone != null)
		{
			m_GaugeTriggerZone.material.SetFloat(SHADER_POSITION_KEY, m_GreenPosition);
			m_GaugeTriggerZone.material.SetFloat(SHADER_RANGE_KEY, m_CurrentRange);
		}
	}

	/// <summary>
	/// Repositions the indicator.
	/// </summary>
	protected void RepositionIndicator()
	{
		// Reaching either end flips direction and cancels any boost, and that is what makes the
		// zone reachable again after a fill.
		if (m_CurrentRatio >= 1f)
		{
			m_Sign = -1f;
			m_AfterFillBoost = 1f;
		}
		else if(m_CurrentRatio <= -1f)
		{
			m_Sign = 1f;
			m_AfterFillBoost = 1f;
		}

		Vector3 previousPosition = m_GaugeIndicator.transform.localPosition;
		// The x position is interpolated from the centre towards the right marker by the ratio and
		// clamped between minus and plus the right marker's x.
		Vector3 gaugePosition = new Vector3(Mathf.Clamp((m_Center.localPosition.x + (m_Right.localPosition.x - m_Center.localPosition.x) * m_CurrentRatio), -m_Right.localPosition.x, m_Right.localPosition.x), 
		                                          m_GaugeIndicator.transform.localPosition.y,
		                                          m_GaugeIndicator.transform.localPosition.z);
		
		// When a NeedlePath exists, y follows it: the path is sampled at the absolute ratio as a
		// fraction of its length and converted into this object's local space, so both halves of
		// the swing share one curve.
		Vector3[] gaugePath = iTweenPath.GetPath("NeedlePath");
		if (gaugePath != null && gaugePath.Length > 0)
		{
			gaugePosition.y = transform.InverseTransformPoint(iTween.PointOnPath(gaugePath, Mathf.Abs(m_CurrentRatio))).y;
		}
		
		// A sign change in x between the previous and new positions means the needle crossed the
		// centre this step; x is snapped to 0 and INDICATOR_RECENTERED is sent once per crossing.
		if (previousPosition.x * gaugePosition.x < 0)
		{
			gaugePosition.x = 0;
			NotifyObservers(eGAUGE.INDICATOR_RECENTERED);
		}

		// Zone transitions are tracked through m_EnteredZone, so the sound and the fades run once
		// per crossing.
		if (!m_EnteredZone && IsInZone())
		{
			AudioManager.Instance.PlaySFX(m_NeedleEntersRange);
			FadeIn();
			m_EnteredZone = true;
		}
		else if (m_EnteredZone && !IsInZone())
		{
			FadeOut();
			m_EnteredZone = false;
		}

		m_GaugeIndicator.transform.localPosition = gaugePosition;
	}
	
	protected void CalculateNewRange()
	{
		// The width shrinks linearly from max to min as intakes build up: with max 0.3 and min
		// 0.1, 1 of 2 intakes gives 0.2 * 1 / 2 + 0.1 = 0.2, and 2 of 2 gives 0.1.
		m_CurrentRange = ((m_MaxRange - m_MinRange) * (m_NbAirIntakesRequired - m_CurrentNbAirIntakes) / m_NbAirIntakesRequired) + m_MinRange;
	}

    /// <summary>
    /// Fades the glow out over FADE_TIME, disables the scream button and stops a visible hint;
    /// FadeIn does the reverse.
    /// </summary>
    private void FadeOut() 
    {
        Renderer[] rends = m_GlowEffect.GetComponentsInChildren<Renderer>();
        this.StartStoppableCoroutine(GenericFunctions.FadeRenderers(rends, 0f, FADE_TIME), true);
		
		if (m_ScreamButton != null)
		{
			m_ScreamButton.SetEnabled(false);
		}
		
		if (m_Hint != null && m_Hint.gameObject.activeSelf)
		{
			m_Hint.StopHint();
		}
	}

	/// <summary>
	/// Shows the remind button.
	/// </summary>
	private void FadeIn()
	{
        Renderer[] rends = m_GlowEffect.GetComponentsInChildren<Renderer>();
        this.StartStoppableCoroutine(GenericFunctions.FadeRenderers(rends, 1f, FADE_TIME), true);
		
		if (m_ScreamButton != null)
		{
			m_ScreamButton.SetEnabled(true);
		}
		
		if (m_Hint != null && m_Hint.gameObject.activeSelf)
		{
			m_Hint.StartTapHint();
		}
    }
	#endregion
}
