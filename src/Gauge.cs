/*
 * Tracks a vertical fill level that the player raises in fixed steps and that sinks a little on
 * every unpaused frame, moving an indicator between a bottom and a top transform to match. Every
 * change of level goes through RepositionIndicator, which places the indicator and tells observers
 * when it nears the centre or crosses into or out of the band set by the green position and range.
 * Start must run first, since it computes that band and pushes it to the green zone's material.
 */
using UnityEngine;
using TelraTia;
using TelraTia.Extensions;

/// <summary>
/// Responsible of the gauge interraction.
/// </summary>
[ExecuteInEditMode]
public class Gauge : SubjectObserver, IGauge
{
	#region Inner classes

    /// <summary>
    /// Event values sent to observers; PrecisionGauge declares the same members in the same order.
    /// </summary>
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
	private const string SHADER_RANGE_KEY = "_Range";
	private const float MARGIN_FROM_CENTER = 0.02f; // 2% of height
	#endregion

	#region Fields
	[Header("GreenZone")]
	[SerializeField]
	protected Renderer m_GaugeGreenZone;
    [Header("Gauge Filling Indicator")]
    [SerializeField]
    protected GameObject m_GaugeIndicator;
    [SerializeField]
	protected Transform m_Top;
	[SerializeField]
	protected Transform m_Botton;
    [Header("Gauge Interraction")]
    [SerializeField]
    protected float m_FillingRate = 0.15f;
    [SerializeField]
    protected float m_DepletingRate = 0.0025f;
    [SerializeField]
	protected float m_GreenPosition = 0.75f;
	[SerializeField]
	protected float m_GreenRange = 0.2f;

	/// <summary>
	/// Band limits, recomputed in Start as the centre plus and minus half the range; with the
	/// defaults 0.75 and 0.2 the band runs from 0.65 to 0.85, and IsInZone excludes both ends.
	/// </summary>
	protected float m_MaxRatio = 1f;
	protected float m_CurrentRatio = 0f;
	protected float m_MinRatio;
	/// <summary>
	/// Remembers which side of the band was last reported, so ENTERED_ZONE and LEFT_ZONE each fire
	/// once per crossing.
	/// </summary>
	protected bool m_EnteredZone = false;
	protected bool m_Paused = false;
	#endregion
	
	#region Methods
	protected override void Start() 
	{
		base.Start();
		SetGreenShader();
        m_MinRatio = m_GreenPosition - m_GreenRange * 0.5f;
        m_MaxRatio = m_GreenPosition + m_GreenRange * 0.5f;
        RepositionIndicator();
	}
	
	protected virtual void Update()
	{
		// Both the global pause and this gauge's own Pause freeze depletion and the overflow
		// check.
		if (PauseManager.Instance.IsPaused || m_Paused)
		{
			return;
		}

		// Depletion is a fixed step per frame, not scaled by frame time, so with the default
		// 0.0025 the level falls 0.15 in 60 frames; a level already at zero is left alone and the
		// indicator is not touched.
		if(m_CurrentRatio > 0)
		{
			//Lowers the gauge
            m_CurrentRatio = Mathf.Max(0, m_CurrentRatio - m_DepletingRate);

            //We overflowed
            if (m_CurrentRatio > 1) 
            {
                // Reached only when the level was above 1 plus one step; it is pulled back just
                // under 1 and observers receive PULSE.
                m_CurrentRatio = 1f - m_DepletingRate * Time.deltaTime;
                AnimateGaugeOverflow();
                NotifyObservers(eGAUGE.PULSE);
            }

			RepositionIndicator();
		}
	}

	/// <summary>
	/// Determines whether this instance is in its trigger zone.
	/// </summary>
	/// <returns><c>true</c> if this instance is in trigger zone; otherwise, <c>false</c>.</returns>
	public bool IsInZone()
	{
        return m_CurrentRatio > m_MinRatio && m_CurrentRatio < m_MaxRatio;
	}

	/// <summary>
	/// Determines whether the character can scream or not.
	/// </summary>
	/// <returns><c>true</c> if this instance can scream; otherwise, <c>false</c>.</returns>
	public bool CanScream()
	{
		return IsInZone();
	}
	
	public void Pause()
	{
		m_Paused = true;
	}

	public void Resume()
	{
		m_Paused = false;
	}

	/// <summary>
	/// Raises the gauge by the filling rate; true when it is then in its zone.
	/// </summary>
	public bool Fill()
	{
		// There is no upper clamp here: with the default 0.15 step, five fills from empty reach
		// 0.75, inside the default band, and any level above 1 is handled by Update.
		m_CurrentRatio += m_FillingRate;
		RepositionIndicator();
        return IsInZone();
	}

	public void Reset()
	{
        m_CurrentRatio = 0f;
        RepositionIndicator();
    }
	
	public float GetCurrentRatio()
	{
		return m_CurrentRatio;
	}

	protected void SetGreenShader()
	{
		if (m_GaugeGreenZone != null)
		{
			m_GaugeGreenZone.material.SetFloat(SHADER_POSITION_KEY, m_GreenPosition);
			m_GaugeGreenZone.material.SetFloat(SHADER_RANGE_KEY, m_GreenRange);
		}
	}

	/// <summary>
	/// The indicator height is interpolated between bottom and top by the level, so bottom -1, top
	/// 1 and level 0.5 give 0. INDICATOR_RECENTERED is sent whenever that height is within 2% of
	/// the span from zero, so it repeats on every call while the indicator stays there.
	/// </summary>
	protected void RepositionIndicator()
	{
        // Set Position
        Vector3 gaugePosition = new Vector3(
            m_GaugeIndicator.transform.localPosition.x,
            (m_Botton.localPosition.y + (m_Top.localPosition.y - m_Botton.localPosition.y) * m_CurrentRatio),
            m_GaugeIndicator.transform.localPosition.z);
        m_GaugeIndicator.transform.localPosition = gaugePosition;

		// Notify observers
		if(Mathf.Abs(gaugePosition.y) < (m_Top.localPosition.y - m_Botton.localPosition.y) * MARGIN_FROM_CENTER)
		{
			NotifyObservers(eGAUGE.INDICATOR_RECENTERED);
		}

		if(IsInZone() && !m_EnteredZone)
		{
			m_EnteredZone = true;
			NotifyObservers(eGAUGE.ENTERED_ZONE);
		}
		else if(m_EnteredZone && !IsInZone())
		{
			m_EnteredZone = false;
			NotifyObservers(eGAUGE.LEFT_ZONE);
		}
	}

    protected void AnimateGaugeOverflow() 
    {
    }
	#endregion
}
