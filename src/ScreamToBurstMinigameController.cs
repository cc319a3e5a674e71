/*
 * Runs the scream minigame by observing the scream button and the gauge found among its children,
 * and reports eAction events to its own observers. Initialize must run first, because it finds the
 * gauge and registers with both. StartMiniGame then shows the gauge panel, and when the panel's
 * show animation completes, Resume shows the button, starts the reminder timer and resumes the
 * gauge. Presses are passed to the gauge's Fill, and gauge events show or hide the button, count
 * exits from the zone and turn overflow into TOO_MUCH_AIR.
 */
using UnityEngine;
using TelraTia;

public class ScreamToBurstMinigameController : SubjectObserver
{
    public enum eAction 
    {
        HINT_GAUGE,
        PUMPED,
        TRIGGER_SCREAM,
        HINT_TO_SCREAM,
        HINT_TO_PUMP,
        INSIST_TO_PUMP,
        TOO_MUCH_AIR
    }
    
    private const float SCREAM_FADE = 0.1f;
    /// <summary>
    /// Reminder delays in seconds: 8 right after the first scream of a first play, 12 after later
    /// screams in a first play, and 24 otherwise and after every reminder.
    /// </summary>
    private const int MAX_FAIL_COUNT = 3;
    private const float SCREAM_INACTIVITY_PROMPT_FTUX_INITIAL = 8f;
    private const float SCREAM_INACTIVITY_PROMPT_FTUX = 12f;
    private const float SCREAM_INACTIVITY_PROMPT = 24f;
    
	[SerializeField]
	protected HintController m_Hint;
	[SerializeField]
	protected FadeableUIButton m_ScreamButton;
    [SerializeField]
    protected UIPanel m_GaugePanel;
	
    [Header("SFX")]
	[SerializeField]
	private AudioClip m_ButtonPressSuccess;
	[SerializeField]
	private AudioClip m_ButtonPressFailed;

	protected IGauge m_Gauge;
	
	private Timer m_ScreamReminderTimer = new Timer(SCREAM_INACTIVITY_PROMPT);
	
    private bool m_GaugeGotReset = false;
    /// <summary>
    /// Counts zone exits; leaving the zone after a restart clears it, and entering the zone clears
    /// it when it is above MAX_FAIL_COUNT and no restart has happened.
    /// </summary>
    private int m_ExitedGreenZoneCount = 0;

    private bool m_IsFTUX;
    private int m_ScreamCounter = 0;

    public bool IsFTUX
    {
        get { return m_IsFTUX; }
    }

    #region MonoBehaviour overrides
	public void Update ()
    {
        if (PauseManager.Instance.IsPaused)
        {
            return;
        }
		if (m_ScreamReminderTimer.IsStarted)
		{
			m_ScreamReminderTimer.Update();
		}
    }
    #endregion

    #region Public functions
    public virtual void Initialize()
	{
        // A first play means the activity has been played fewer than once.
        m_IsFTUX = GenericFunctions.GetPlayedCountForActivity(GameEnums.eActivities.SCREAM_TO_BURST) < 1;
		m_ScreamButton.RegisterObserver(this);
        m_Gauge = GetComponentInChildren<IGauge>();
		((SubjectObserver)m_Gauge).RegisterObserver(this);
        m_ScreamReminderTimer.m_OnDone = RemindToScream;

        m_ScreamButton.gameObject.SetActive(false);
        // The button stays hidden and the gauge paused until the panel animation from
        // StartMiniGame calls Resume.
        m_Gauge.Pause();
    }

    public override void OnNotify(ISubject subject, object args)
    {
		base.OnNotify(subject, args);

		// IsFired narrows the button's notifications down to an actual press.
		if (subject is FadeableUIButton && (subject as FadeableUIButton).IsFired(subject, args))
		{
			if ((subject as FadeableUIButton).m_ActionKey == "Scream")
            {
                // Fill both tests and acts: on PrecisionGauge a hit adds an intake and a miss
                // changes only the zone, and only a hit reaches the branch below.
                if (m_Gauge.Fill())
                {
					AudioManager.Instance.PlaySFX(m_ButtonPressSuccess);

					if (m_IsFTUX)
					{
                        if (m_Hint != null)
                        {
                            m_Hint.gameObject.SetActive(false);
                        }
                    }
                    
                    m_ScreamCounter++;
    				// Each successful scream restarts the reminder; in a first play the counter is
    				// now at least 1, giving 8 seconds after the first scream and 12 after later
    				// ones.
    				m_ScreamReminderTimer.Start(m_IsFTUX ? (m_ScreamCounter == 1 ? SCREAM_INACTIVITY_PROMPT_FTUX_INITIAL : SCREAM_INACTIVITY_PROMPT_FTUX) : SCREAM_INACTIVITY_PROMPT);
                    m_ScreamButton.FadeOut(SCREAM_FADE);
                    NotifyObservers(eAction.TRIGGER_SCREAM);
                }
                else
                {
					AudioManager.Instance.PlaySFX(m_ButtonPressFailed);
                }
            }
		}
        else if (subject is Gauge || subject is PrecisionGauge)
        {
			// Events from either gauge type are read as Gauge.eGAUGE; both enums list the same
			// members in the same order.
			Gauge.eGAUGE gaugeEvent = (Gauge.eGAUGE)args;
    		switch (gaugeEvent)
			{
                case Gauge.eGAUGE.INDICATOR_RECENTERED:
                    // The needle crossing the centre reveals the button and the hint only in a
                    // first play and before any scream.
                    if (m_IsFTUX && m_ScreamCounter == 0)
                    {
						IntroduceScreamButton();
    				}
                    break;

				// From PrecisionGauge, this event arrives whenever Fill runs with the required
				// intakes reached.
				case Gauge.eGAUGE.ENTERED_ZONE:
                    if (!m_ScreamButton.gameObject.activeSelf)
					{
                        m_ScreamButton.gameObject.SetActive(true);
					}

					m_ScreamButton.FadeIn(SCREAM_FADE);
					m_ScreamReminderTimer.Start();
					if (!m_GaugeGotReset && m_ExitedGreenZoneCount > MAX_FAIL_COUNT)
					{
						m_ExitedGreenZoneCount = 0;
					}
					break;
					
				case Gauge.eGAUGE.LEFT_ZONE:
                    if (m_ScreamButton.gameObject.activeSelf)
					{
                        m_ScreamButton.FadeOut();
					}

					if (m_GaugeGotReset)
					{
						m_ExitedGreenZoneCount = 0;
					}
					else
					{
						m_ExitedGreenZoneCount++;
					}
					break;
					
				// Only Gauge sends PULSE, on overflow.
				case Gauge.eGAUGE.PULSE:
					NotifyObservers(eAction.TOO_MUCH_AIR);
					break;
			}
		}
	}

    #endregion

    #region Private functions
    /// <summary>
    /// Called when minigame ends.
    /// </summary>
    public void EndMinigame()
    {
        m_ScreamReminderTimer.Stop();
        if (m_Hint != null)
        {
            m_Hint.gameObject.SetActive(false);
        }
        if (m_ScreamButton.gameObject.activeSelf)
        {
            m_ScreamButton.FadeOut();
        }
        m_Gauge.Pause();
        m_GaugePanel.Hide();
    }

    /// <summary>
    /// Called when minigame starts.
    /// </summary>
    public void StartMiniGame()
    {
        // Resume waits for the panel's show animation through OnGaugeToggled.
        m_GaugePanel.PanelAnimationComplete = OnGaugeToggled;
        m_GaugePanel.Show();

        //And start its animation
        NotifyObservers(eAction.HINT_GAUGE);
    }

	public void Pause()
	{
		m_ScreamReminderTimer.Stop();
        m_ScreamButton.gameObject.SetActive(false);
        m_Gauge.Pause();
	}

	public void Restart()
    {
        m_Gauge.Reset();
		m_GaugeGotReset = true;
		
        if (!m_ScreamButton.gameObject.activeSelf)
		{
            m_ScreamButton.gameObject.SetActive(true);
		}

		m_ScreamButton.FadeIn(SCREAM_FADE);

        // Resume fades the button in again and restarts the timer, so the reminder delay after a
        // restart follows the current scream count.
        Resume();
	}

	public void Resume()
	{
		if (!m_ScreamButton.gameObject.activeSelf)
		{
            m_ScreamButton.gameObject.SetActive(true);
		}

		m_ScreamButton.FadeIn(SCREAM_FADE);
        m_ScreamReminderTimer.Start(m_IsFTUX ? (m_ScreamCounter == 1 ? SCREAM_INACTIVITY_PROMPT_FTUX_INITIAL : SCREAM_INACTIVITY_PROMPT_FTUX) : SCREAM_INACTIVITY_PROMPT);
        m_Gauge.Resume();
	}

	public float GetRatio()
	{
		return m_Gauge.GetCurrentRatio();
	}
	
	/// <summary>
	/// Timer callback; it re-arms the timer at 24 seconds, so reminders repeat until the timer is
	/// stopped.
	/// </summary>
	private void RemindToScream()
	{
        NotifyObservers(eAction.HINT_TO_SCREAM);
        m_ScreamReminderTimer.Start(SCREAM_INACTIVITY_PROMPT);
        if (m_IsFTUX && m_Hint != null)
        {
            m_Hint.gameObject.SetActive(true);
        }
	}

    private void OnGaugeToggled(bool isHidden)
    {
        // Ignored when the panel has finished hiding, so the Hide in EndMinigame does not resume
        // the game.
        if (isHidden)
        {
            return;
        }

        Resume();
	}

    private void IntroduceScreamButton()
	{
        m_ScreamButton.gameObject.SetActive(true);
		m_ScreamReminderTimer.Start(SCREAM_INACTIVITY_PROMPT_FTUX_INITIAL);
        NotifyObservers(eAction.HINT_TO_SCREAM);
        if (m_Hint != null)
        {
            m_Hint.gameObject.SetActive(true);
        }
	}
    #endregion
}
