/*
 * Extends the sliding side panel into a pause menu. Opening pauses the game through PauseManager,
 * shows the overlay and hides the more-apps button. Closing hides the overlay and restores that
 * button; the game is resumed only when the panel is destroyed. The home and previous buttons
 * record which one was pressed and start closing. Taps on the overlay and the ends of the
 * animations are forwarded to observers as ePanelEvent values, after the base class's own state
 * notifications.
 */
using UnityEngine;

public class PausePanel : SidePanel
{
	#region Constants
	#endregion

	#region Inspector Members
	[SerializeField]
	protected GameObject m_Overlay;

	[SerializeField]
	protected SidePanel m_OpenButtonPanel;

	[SerializeField]
	protected UIButton m_HomeButton;

	[SerializeField]
	protected UIButton m_PreviousButton;

    [SerializeField]
    protected UIButton m_VoiceOverButton;
    
    [SerializeField]
    protected AudioClip m_OpenClip;

    [SerializeField]
    protected AudioClip m_CloseClip;
	#endregion

	#region Members
    /// <summary>
    /// Only x and y are added to the opened position, so the panel opens 75 units less far along x.
    /// </summary>
    public static readonly Vector3 NO_PREVIOUS_OFFSET = new Vector3(75.0f, 0.0f, 0.0f);

    /// <summary>
    /// These flags are set before START_CLOSING is raised, so observers can tell which navigation
    /// button caused the close.
    /// </summary>
    public bool IsPreviousButtonPressed { get; set; }
    public bool IsHomeButtonPressed { get; set; }
    #endregion	

	#region Delegates and Events
	public enum ePanelEvent
	{
		START_CLOSING,
		SCREEN_TAPPED,
		ANIMATION_FINISHED_IN,
		ANIMATION_FINISHED_OUT
	}
	#endregion
	
	public override void Awake()
	{
		base.Awake();

		// A step without a previous one shows no previous button, and the panel opens by that
		// much less.
		if(m_PreviousButton != null && StepManager.Instance.GetPreviousStep() == null)
		{
			m_PreviousButton.gameObject.SetActive(false);
			m_OpenedPosition += (Vector2)NO_PREVIOUS_OFFSET;
		}
	}

	// Use this for initialization
	protected override void Start () 
	{
		base.Start();

		// The pause popup opens its panel before the panel's first frame: the overlay it showed
		// then stays.
		if(m_Overlay != null && m_State == eState.CLOSED)
		{
			m_Overlay.SetActive(false);	
		}

		// The separate open-button panel slides in when this panel starts, with the open sound.
		if(m_OpenButtonPanel != null)
		{
			m_OpenButtonPanel.Open();
            AudioManager.Instance.PlaySFX(m_OpenClip);
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		// This is the counterpart of the Pause in OnPreOpen. It is skipped when PauseManager no
		// longer exists.
		if(!PauseManager.IsInstanceNull) PauseManager.Instance.Resume(); 
	}

	public override void OnNotify (ISubject subject, object args)
	{
		base.OnNotify (subject, args);

		// The home and previous buttons raise START_CLOSING; the base class has already handled
		// the open button and touch blocker. The overlay covers the screen while the panel is open.
		if(m_HomeButton != null && m_HomeButton.IsFired(subject, args))
		{
			IsHomeButtonPressed = true;
			OnNavigationButtonClicked();
		}
		else if(m_PreviousButton != null && m_PreviousButton.IsFired(subject, args))
		{
			IsPreviousButtonPressed = true;
			OnNavigationButtonClicked();
		}
		else if(m_Overlay != null && subject is UIButton && ((UIButton)subject).gameObject == m_Overlay && ((UIButton)subject).IsFired(subject, args))
		{
			// The overlay counts only when it is itself the button that fired.
			NotifyObservers(ePanelEvent.SCREEN_TAPPED);
		}
	}

    public override void Close()
    {
        // The sound uses the same guard as base.Close, so it plays only when a close will actually
        // start.
        if (m_State != eState.CLOSED)
        {
            AudioManager.Instance.PlaySFX(m_CloseClip);
        }
        base.Close();
    }

	#region Open and Close
	protected override void OpenAnimationEnded(GameObject animatedObj)
	{
		base.OpenAnimationEnded(animatedObj);
		NotifyObservers(ePanelEvent.ANIMATION_FINISHED_IN);
	}

	protected override void CloseAnimationEnded(GameObject animatedObj)
	{
		base.CloseAnimationEnded(animatedObj);
		NotifyObservers(ePanelEvent.ANIMATION_FINISHED_OUT);
	}

	protected override void OnPreOpen ()
	{
		base.OnPreOpen();
		// The pause is applied before the slide begins and lasts until the panel is destroyed.
		PauseManager.Instance.Pause();
		
		if(m_Overlay != null)
		{
			m_Overlay.SetActive(true);	
		}
        
		Step step = StepManager.Instance.GetCurrentStep();
	
		if(step != null && step.CanShowMoreApps)
		{
			MoreAppsManager.Instance.HideMoreAppsButton();
		}
	}

	protected override void OnPreHide()
	{
		// Hiding runs the post-close cleanup up front, because the base HideAnimationEnded never
		// calls OnPostClose.
		base.OnPreHide();

		//do any pre hide processing
		OnPostClose();
	}

	protected override void OnPostClose ()
	{
		base.OnPostClose();
		
		if(m_Overlay != null)
		{
			m_Overlay.SetActive(false);	
		}

		Step step = StepManager.Instance.GetCurrentStep();

		if(step != null && step.CanShowMoreApps)
		{
			// The more-apps button is restored only for steps that allow it, matching the hide in
			// OnPreOpen.
			MoreAppsManager.Instance.ShowMoreAppsButton("InGame", null);
		}
	}
	#endregion

	#region Callbacks
	protected virtual void OnNavigationButtonClicked()
	{
		// Close runs first, so observers that receive START_CLOSING normally see the panel already
		// in CLOSING.
		Close();
		NotifyObservers(ePanelEvent.START_CLOSING);
	}
	#endregion
}
