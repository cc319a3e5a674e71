using UnityEngine;

/// <summary>
/// Events :
/// - CLOSE when the user closes the pause popup
/// </summary>
public class PausePopupView : View 
{
	#region CONSTANTS
	// Consts
	protected const string CLOSING_ACTION = "CLOSE";
	#endregion
	
	#region MEMBER VARIABLES
	// Exposed Variables
	[SerializeField]
	protected PausePanel m_PausePanel;
	[SerializeField]
	protected UIButton m_VoiceOverButton;
	[SerializeField]
	protected BudgeSprite m_DisableVoiceOverSprite;
	#endregion

	#region MEMBER METHODS
	/// <summary>
	/// This method is called at the begining of the script lifecycle. It sets the voice over
	/// sprite and registers this view as an observer of the pause panel
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		
		// Run in Awake so the mute indicator matches the current setting when the popup opens.
		SetVoiceOverDisableSprite();

		// Register this as a listener for the events of the pause panel
		m_PausePanel.RegisterObserver(this);
	}
	
	/// <summary>
	/// Starts the opening sequence by opening the pause panel
	/// </summary>
	protected override void StartOpeningSequence()
	{
		// The view's own opening runs only after the panel reports ANIMATION_FINISHED_IN.
		if (m_PausePanel != null)
		{
			m_PausePanel.Open();
		}
	}
	
	/// <summary>
	/// Starts the closing sequence by closing the pause panel
	/// </summary>
	protected override void StartClosingSequence()
	{
		// The view finishes closing only after the panel reports ANIMATION_FINISHED_OUT.
		if (m_PausePanel != null)
		{
			m_PausePanel.Close();
		}
	}
	
	///When the home button is pressed
	protected virtual void OnHomeButtonPressed()
	{
		// Add throws if the key is already in m_Parameters.
		m_Parameters.Add("STEP_NAVIGATION_KEY", "QUIT_STEP");

		// Incase we were stuck on an animation, the animation script is no longer required
		// thus we can safely destroy the pause panel controller to allow unloading of the scene
		// (at once: the step closing right after hides the pause button through a new one)
		DestroyImmediate(PausePanelController.Instance.gameObject);
	}

	/// <summary>
	/// Sets the voice over disable sprite.
	/// </summary>
	protected virtual void SetVoiceOverDisableSprite()
	{
		// Nothing changes when no AudioManager exists yet.
		if(null != m_DisableVoiceOverSprite && !AudioManager.IsInstanceNull)
		{
			if(AudioManager.Instance.IsVOEnabled)
			{
				m_DisableVoiceOverSprite.gameObject.SetActive(false);
			}
			else
			{
				m_DisableVoiceOverSprite.gameObject.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// This method is called whenever a subject this view observes notifies
	/// the subscribers
	/// </summary>
	/// <param name="subject">The subject that notified the subscribers</param>
	/// <param name="args">The message value notified by the subject</param>
	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);
		
		if (subject is PausePanel)
		{
			// Tapping the screen only requests CLOSE, and navigation is decided once the slide-out
			// ends.
			if (m_PausePanel == subject && args is PausePanel.ePanelEvent && (PausePanel.ePanelEvent)args == PausePanel.ePanelEvent.SCREEN_TAPPED)
			{
				//Hide the pause panel when the user taps anywhere on the screens
				FlowManager.Instance.TriggerAction(CLOSING_ACTION);
			}
			else if (m_PausePanel == subject && args is PausePanel.ePanelEvent && (PausePanel.ePanelEvent)args == PausePanel.ePanelEvent.ANIMATION_FINISHED_OUT)
			{
				// The previous-step button takes precedence when both flags are set.
				if (((PausePanel)subject).IsPreviousButtonPressed)
				{
					m_Parameters.Add("STEP_NAVIGATION_KEY", "PREVIOUS_STEP");
				}
				else if (((PausePanel)subject).IsHomeButtonPressed)
				{
					OnHomeButtonPressed();
				}
				base.StartClosingSequence();
			}
			else if (m_PausePanel == subject && args is PausePanel.ePanelEvent && (PausePanel.ePanelEvent)args == PausePanel.ePanelEvent.ANIMATION_FINISHED_IN)
			{
				base.StartOpeningSequence();
			}
		}
		else if (subject is UIButton && null != m_VoiceOverButton && subject == m_VoiceOverButton && (UIButton.ButtonState)args == UIButton.ButtonState.CLICK)
		{
			AudioManager.Instance.EnableVO(!AudioManager.Instance.IsVOEnabled);
			SetVoiceOverDisableSprite();
		}
	}
	#endregion
}
