/*
 * Runs a timed overlay sequence. Activate moves a state machine from inactive through fade-in, an
 * active hold and fade-out back to inactive, then calls OnSequenceFinished. SetState is the one
 * place the state changes: it notifies observers with the new state and starts that state's step,
 * and each step's timer callback (m_OnDone) requests the next state. Both timers advance only in
 * Update and not while the game is paused, so the whole sequence stalls during a pause. Coroutines
 * fade the alpha of the gathered renderers, while particles and a looping sound run from fade-in
 * until fade-out.
 */
using UnityEngine;
using TelraTia.Extensions;

/// <summary>
/// BlackPanel is the glue between our black panel animations and StuckInTheWalls UI.
/// Attach to your animated BlackPanel and instantiate with additional content to 
/// the StuckInTheWalls stepview.
/// </summary>
public class BlackPanel : SubjectObserver
{
	///////////////////////////////////////////
	// delegates                             //
	///////////////////////////////////////////
	public delegate void OnSequenceFinishedDelegate();

	///////////////////////////////////////////
	// enum                                  //
	///////////////////////////////////////////
	protected enum eAnimationState
	{
		/// <summary>
		/// This is the starting state. Because SetState ignores a request for the current state,
		/// the invisible step runs only when the sequence returns here after fade-out.
		/// </summary>
		IDLE_INACTIVE = 0,
		FADE_IN,
		IDLE_ACTIVE,
		FADE_OUT,
		DONE
	};
	
	///////////////////////////////////////////
	// Constants                             //
	///////////////////////////////////////////
	protected const string SFX_LOOP_KEY = "BLACK_CLOUD_SFX";

	///////////////////////////////////////////
	// protected variables and objects       //
	///////////////////////////////////////////
	[Header("Objects")]
	[SerializeField]
	protected GameObject m_BackPanel = null;
	protected eAnimationState m_CurrentAnimationState = eAnimationState.IDLE_INACTIVE;

	//timer objects
	protected Timer m_FadeTimer = new Timer(0);
	/// <summary>
	/// Each timer is reused for every run. Its m_OnDone callback is replaced before each Start, so
	/// one timer serves both fades.
	/// </summary>
	protected Timer m_IdleTimer = new Timer(0);
	[SerializeField]
	[Header("Timing")]
	protected float m_TotalTime = 1.0f;
	/// <summary>
	/// m_TotalTime covers both fades plus the hold, so the hold lasts m_TotalTime - 2 * m_FadeTime.
	/// For example, 1.0 and 0.2 give a 0.6 s hold.
	/// </summary>
	[SerializeField]
    protected float m_FadeTime = 0.2f;
	
	protected OnSequenceFinishedDelegate m_OnSequenceFinished = null;
	
	[SerializeField]
	protected ParticleSystem m_Particles = null;
    [SerializeField]
    [Header("sfx")]
    protected AudioClip m_DarkLoopBegin;
    [SerializeField]
    protected AudioClip m_DarkLoop;
    [SerializeField]
    protected AudioClip m_DarkLoopEnds;
    private Renderer[] m_BackPanelRenderers;

    ////////////////////////////////////////////
    //// Public Properties                      //
    ////////////////////////////////////////////
    public OnSequenceFinishedDelegate OnSequenceFinished	
	{
		get { return m_OnSequenceFinished; }
		set { m_OnSequenceFinished = value; }
	}

	///////////////////////////////////////////
	// functions                             //
	///////////////////////////////////////////
    protected virtual void Awake()
    {
        // Passing true includes renderers on inactive children. The search covers everything under
        // this object, not only m_BackPanel.
        m_BackPanelRenderers = this.GetComponentsInChildren<Renderer>(true);
        
        // Get the configuration values to set animation times.
        m_FadeTime = ConfigurationManager.Instance.GetFloatValue("SliceToFill_BlackScreen_FadeTime", m_FadeTime);
        // The config value is the hold time only, and the fades are added back. m_FadeTime must be
        // read first because it is used here. With fade 0.2, inspector total 1.0 and no key, the
        // default hold is 0.6 and the total stays 1.0. A key of 2.0 gives a total of 2.4.
        m_TotalTime = ConfigurationManager.Instance.GetFloatValue("SliceToFill_BlackScreen_ActiveTime", m_TotalTime - (2 * m_FadeTime)) + (2 * m_FadeTime);
    }

	protected override void OnDestroy ()
	{
		base.OnDestroy();
		
		if (null != m_FadeTimer)
		{
			// Each callback is cleared before its timer is stopped, so the timers keep no
			// reference back into this component.
			m_FadeTimer.m_OnDone = null;
			m_FadeTimer.Stop();
			m_FadeTimer = null;
		}
		
		if (null != m_IdleTimer)
		{
			m_IdleTimer.m_OnDone = null;
			m_IdleTimer.Stop();
			m_IdleTimer = null;
		}
        m_BackPanel = null;
        m_BackPanelRenderers = null;

        if (m_Particles != null)
        {
            m_Particles.Stop();
        }
		m_Particles = null;

        // TurnOffSound checks AudioManager.IsInstanceNull first, so it does not touch the audio
        // manager when none exists.
        TurnOffSound();
        m_DarkLoopBegin = null;
        m_DarkLoop = null;
        m_DarkLoopEnds = null;

        m_OnSequenceFinished = null;
	}
	
	protected virtual void Update()
	{
        if (PauseManager.Instance.IsPaused)
        {
            return;
        }
        // This is a fallback for when the renderer array is gone. It rebuilds the array from
        // m_BackPanel only.
        if (m_BackPanelRenderers == null && null != m_BackPanel)
        {
            m_BackPanelRenderers = m_BackPanel.GetComponentsInChildren<Renderer>(true);
        }
        
        if (null != m_FadeTimer)
		{
			m_FadeTimer.Update();
		}
		
		if (null != m_IdleTimer)
		{
			m_IdleTimer.Update();
		}
	}
	
	public virtual void Activate()
	{
		SetState(eAnimationState.FADE_IN);
	}

    /// <summary>
    /// Hide sets alpha to 0 without changing the state. Observers are not notified and no timers
    /// start.
    /// </summary>
    public virtual void Hide()
    {
        SetInvisible();
    }

	protected virtual void SetState(eAnimationState nextState)
	{
		if (nextState != m_CurrentAnimationState)
		{
			m_CurrentAnimationState = nextState;
			// Observers are told the new state before its step starts, so they see FADE_IN before
			// the fade coroutine and sound begin.
			NotifyObservers();
			
			switch(m_CurrentAnimationState)
			{
			case eAnimationState.IDLE_INACTIVE:
				SetInvisible();
				break;
				
			case eAnimationState.FADE_IN:
				FadeIn();
				break;
				
			case eAnimationState.IDLE_ACTIVE:
				SetToIdle();
				break;
				
			case eAnimationState.FADE_OUT:
				FadeOut();
				break;
			}
		}
	}
	
	protected virtual void FadeIn()
	{
		// The callback is set before Start, so the timer finishing always leads to IDLE_ACTIVE.
		m_FadeTimer.m_OnDone = OnFadeInCompleted;
		m_FadeTimer.Start(m_FadeTime);
		DoFadeIn();

        TurnOnSound();
	}
	
	protected virtual void OnFadeInCompleted()
	{
		m_FadeTimer.Stop();
		SetState(eAnimationState.IDLE_ACTIVE);
	}
	
	protected virtual void SetToIdle()
	{
		m_IdleTimer.m_OnDone = OnIdleActiveCompleted;
		// This is the same hold length worked out in Awake. For example, 1.0 - 2 * 0.2 = 0.6 s.
		m_IdleTimer.Start(m_TotalTime - (2 * m_FadeTime));
	}
	
	protected virtual void OnIdleActiveCompleted()
	{
		m_IdleTimer.Stop();
		SetState(eAnimationState.FADE_OUT);
	}
	
	protected virtual void FadeOut()
	{
		m_FadeTimer.m_OnDone = OnFadeOutCompleted;
		m_FadeTimer.Start(m_FadeTime);
		DoFadeOut();
	}
	
	protected virtual void OnFadeOutCompleted()
	{
		m_FadeTimer.Stop();
		// Going to IDLE_INACTIVE makes the renderers invisible. The finished callback runs last,
		// so a handler that calls Activate again starts from the inactive state and gets a full
		// new run.
		SetState(eAnimationState.IDLE_INACTIVE);

        TurnOffSound();
		TerminateSequence();
	}
		
	protected virtual void SetInvisible()
	{
        for(int i = 0; i < m_BackPanelRenderers.Length; ++i)
        {
            // The renderer's rgb is kept and only alpha is zeroed. Reading and writing .material
            // uses the renderer's own material instance.
            m_BackPanelRenderers[i].material.color = new Color(m_BackPanelRenderers[i].material.color.r,
                                                                  m_BackPanelRenderers[i].material.color.g,
                                                                  m_BackPanelRenderers[i].material.color.b,
                                                                  0);
        }
	}

	protected virtual void TerminateSequence()
	{
		if (null != m_OnSequenceFinished)
		{
			m_OnSequenceFinished();
		}
	}
	
	protected virtual void NotifyObservers()
	{
		NotifyObservers(m_CurrentAnimationState);
	}
	
	protected virtual void DoFadeIn()
	{
		// Without renderers this logs and returns before the fade and the particles. The fade
		// timer is already running, so the state machine still moves on.
		if(m_BackPanelRenderers == null)
        {
            Debug.Log("BackPanel is missing! ");
            return;
        }
        this.StartStoppableCoroutine(GenericFunctions.FadeRenderers(m_BackPanelRenderers, 1.0f, m_FadeTime));
	    StartParticles();
	}
	
	protected virtual void DoFadeOut()
	{
        if (m_BackPanelRenderers == null)
        {
            return;
        }
        // The fade to alpha 0 takes the same m_FadeTime as the fade timer, so both end together.
        this.StartStoppableCoroutine(GenericFunctions.FadeRenderers(m_BackPanelRenderers, 0.0f, m_FadeTime));
		StopParticles();
	}

    protected virtual void TurnOnSound()
    {
        // Only the loop clip is required. The begin and end clips are passed through even when
        // null.
        if (m_DarkLoop != null)
        {
            AudioManager.Instance.PlayLoopingSFX(SFX_LOOP_KEY, m_DarkLoopBegin, m_DarkLoop, m_DarkLoopEnds, AudioManager.Instance.SFXVolume, false);
        }
    }

    protected virtual void TurnOffSound()
    {
        if (m_DarkLoop != null && !AudioManager.IsInstanceNull && AudioManager.Instance.IsLoopingSFXPlaying(SFX_LOOP_KEY))
        {
            AudioManager.Instance.StopLoopingSFX(SFX_LOOP_KEY, false);
        }
    }
	
	protected virtual void StartParticles()
	{
		if (m_Particles != null)
		{
			m_Particles.Play();
		}
	}
	
	protected virtual void StopParticles()
	{
		if (m_Particles != null)
		{
			m_Particles.Stop();
		}
	}
}
