using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using ChartboostSDK;

using TelraTia.Extensions;

/// <summary>
/// Scream minigame: the player fills bubbles, the mentor screams, a shockwave pops the next bubble,
/// and a timed round ends once the timer runs out or all bubbles are revealed.
/// </summary>
public class ScreamToBurstStepView : StepView<ScreamToBurstStep, ScreamToBurstStepComponent>
{

	// ------------------------------- Private Member Variables ------------------------

	private int m_DifficultyLevel;

	private bool m_DebugInflate = false;

	private float m_MinVolume = 0f;

	[SerializeField, Header("Wish Bubble")]
	private RequestBubbleController m_RequestBubbleController;

	// Microphone controller
	[SerializeField, Header("Minigame Controller")]
	protected ScreamToBurstMinigameController m_MinigameController;

	// UI Timer component
	[SerializeField, Header("Timer")]
	private CircularUITimer m_MindReadingTimer;
	/// <summary>
	/// Timer length is read per difficulty, so the key ends with the difficulty level; a missing or
	/// zero value means no timer.
	/// </summary>
	private const string TIMER_CONFIG_KEY_PREFIX = "ScreamToBurst_TimeToComplete_";

	// Accessories for payoff
	[SerializeField, Header("Reward/Payoff")]
	private RequestBubblePanel m_RequestPanel;
	private const string INFLATE_ALL_BUBBLES_KEY = "ScreamToBurst_InflateAllBubbles";

	// Timer for bubble intro
	private Timer m_BubbleIntroTimer;

	// Timer for bubble chain appearance
	private Timer m_BubbleChainsTimer;

	// The mentor's animation controller
	private ScreamToBurstCharacterAnimationController m_CharacterAnimationController;

	// Game state
	protected bool m_GameOver;
	protected bool m_GameStarted;

	// --------------------------------- SFX ---------------------------------------
	[SerializeField, Header("SFX")]
	AudioClip[] m_DraculauraScream;
	[SerializeField]
	AudioClip[] m_ClawdeenScream;
	[SerializeField]
	AudioClip m_TakeBreath;

	[SerializeField]
	protected BudgeAnimatedSprite m_Shockwave;

	private AudioClip m_CurrentAudioClip;


	// ------------------------------- Constants ---------------------------------------
	private const float TIMER_DEFAULT_TIME = 0f;

	// Aspect Ratios
	private readonly Dictionary<ScaleToDevice.eScreenRatio, string> m_DeviceScaleToTriggerEventDict =
		new Dictionary<ScaleToDevice.eScreenRatio, string>()
	{
		{ ScaleToDevice.eScreenRatio.iPad_4_3, "IPAD" }, { ScaleToDevice.eScreenRatio.iPhone_16_9, "IPHONE5" },
		{ ScaleToDevice.eScreenRatio.iPhone_3_2, "IPHONEWIDE" }, { ScaleToDevice.eScreenRatio.ratio_16_10, "IPAD" }
	};

	// VO
	private const string SCREAM_INSIST = "SCREAM_INSIST";
	private bool m_ShockwaveHit = false;

	private const string GAUGE_VO = "GAUGE";
	private const string BREATH_VO = "BREATH";
	private const string TAP_VO = "TAP";
	private const string SCREAM_VO = "SCREAM";

	// Constructor
	public ScreamToBurstStepView()
	{
		// Timers are created at construction so Update can tick them before the view loads.
		m_BubbleIntroTimer = new Timer(0f);
		m_BubbleChainsTimer = new Timer(0f);
	}

	// ----------------------------- Properties --------------------------------------

	public bool DebugInflate { get { return m_DebugInflate; } set { m_DebugInflate = value; } }

	protected override void Update()
	{
		base.Update();

		if(m_BubbleIntroTimer != null)
		{
			m_BubbleIntroTimer.Update();
		}

		if(m_BubbleChainsTimer != null)
		{
			m_BubbleChainsTimer.Update();
		}

		if(Input.GetKeyUp(KeyCode.Escape) && !Chartboost.isAnyViewVisible())
		{
			HomeButtonOnFire();
		}
	}

	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);

		if(subject is ScreamToBurstMinigameController)
		{
			switch((ScreamToBurstMinigameController.eAction)args)
			{
				// When a bubble is fully filled
				case ScreamToBurstMinigameController.eAction.PUMPED:
				break;

				// When a burstable bubble is soon to be fully filled
				case ScreamToBurstMinigameController.eAction.TRIGGER_SCREAM:
					// Pausing the game here also freezes a running timer until the scream sequence ends;
					// the first scream starts the timer instead.
					PlayTakeBreath();

					TriggerTimer();
				break;

				case ScreamToBurstMinigameController.eAction.HINT_TO_SCREAM:
					PlayCustomVO(SCREAM_INSIST);
				break;

				case ScreamToBurstMinigameController.eAction.HINT_TO_PUMP:
					PlayCustomVO(TAP_VO);
				break;

				// Insist VO for under filled airbar
				case ScreamToBurstMinigameController.eAction.INSIST_TO_PUMP:
					VOController.Instance.PlayRandomVO(VOConstants.SCREAM_TO_BURST_CLAWDEEN_DRACULAURA_FILL_INSIST_ALL, false);
				break;

				// Too much air VO
				case ScreamToBurstMinigameController.eAction.TOO_MUCH_AIR:
					VOController.Instance.PlayRandomVO(VOConstants.SCREAM_TO_BURST_CLAWDEEN_DRACULAURA_TOO_MUCH_AIR_ALL, false);
				break;

				case ScreamToBurstMinigameController.eAction.HINT_GAUGE:
					// The breath hint is spoken only the first time the activity is played.
					if(GenericFunctions.GetPlayedCountForActivity(GameEnums.eActivities.SCREAM_TO_BURST) == 0)
					{
						PlayCustomVO(BREATH_VO);
					}
				break;
			}
		}
	}

	public override void OnViewLoaded(Dictionary<string, object> parameters)
	{
		base.OnViewLoaded(parameters);

		// Get the difficulty level for this activity
		m_DifficultyLevel = GenericFunctions.GetDifficultyForActivity(
			GameEnums.eActivities.SCREAM_TO_BURST,
			RequestManager.Instance.GetNextChallengeLevel(StepManager.Instance.GameFlow.CurrentRequest.ActivityName));

		// Setup the bubble controller
		m_RequestBubbleController.Initialize(m_DifficultyLevel,
			OnBubbleMovedToCenterCallback, OnAllBubblesMovedToCenterCallback,
			OnBubbleMovedToMentorCallback, OnAllBubblesMovedToMentorCallback,
			OnBubbleChainsShownCallback, OnAllBubblesChainsShownCallback,
			OnBubbleLineShownCallback, OnAllBubbleLinesShown,
			OnBubbleLinePoppedCallback, OnBubbleHitCallback, OnBubbleRevealedCallback, OnAllBubblesRevealedCallback);

		// Setup the timer
		m_MindReadingTimer.gameObject.SetActive(false);

		// Setup the request panel
		m_RequestPanel.OnMoveToSlotDoneDelegate = OnBubblePlacedInPanel;
		m_RequestPanel.OnAllMoveToSlotDoneDelegate = OnAllBubblesPlacedInPanel;
		m_RequestPanel.Initialize();

		// Setup microphone controller
		m_MinigameController.Initialize();
		m_MinigameController.RegisterObserver(this);

		// The animation controller is added at runtime, so each load of the view adds a new one.
		m_CharacterAnimationController = m_Character.gameObject.AddComponent<ScreamToBurstCharacterAnimationController>();

		// Initialize Inflatable Booster Power
		if(m_Shockwave != null)
		{
			m_Shockwave.gameObject.SetActive(false);
			// The shockwave stays hidden until a scream; its animation frames decide when a bubble
			// pops.
			m_Shockwave.m_AnimationEventDelegate = ShockwaveEvent;
		}

		// Make sure we have make up on for this step
		m_Character.GetComponentInChildren<CharacterCustomization.Customizer>().SetAccessory("Makeup", "Face", true);
	}


	// Kick in the microphone controller - starts instant fill up until the player stops it
	private void StartGame()
	{
		m_MinigameController.StartMiniGame();
		m_RequestPanel.Show();
	}

	public void Pause()
	{
		m_MindReadingTimer.PauseTimer();
		m_MinigameController.Pause();
	}

	public void Resume()
	{
		// After game over, resuming does nothing so the ended minigame and timer stay stopped.
		if (!m_GameOver)
		{
			m_MindReadingTimer.ResumeTimer();
			m_MinigameController.Resume();
		}
	}

	// Override the next button because we need a special flash on this that is centered
	public override void ShowNextButton()
	{
		base.ShowNextButton();
		((RentaNiaUINextButton)m_NextButton).Hide();
		((RentaNiaUINextButton)m_NextButton).Show();
	}

	// Play intro VO when the view is opened
	protected override void OnViewOpened()
	{
		base.OnViewOpened();

		// Play the intro vo after the character intro and it's done animating (order matters)
		PlayMinigameIntroVOs();

		AudioManager.Instance.PlayMinigameMusic(StepManager.Instance.GameFlow.Character);
	}

	protected override void OnPreMinigameVOsStarted()
	{
		base.OnPreMinigameVOsStarted();

		m_BubbleIntroTimer.m_OnDone = OnBubbleIntroTimerDone;
		StartIntroTimer();
	}

	#region Animation Events
	// When the shockwave animation reaches the frame for the next burstable bubble
	private void ShockwaveEvent(BudgeAnimatedSprite animSprite, BudgeSpriteAnimationClip clip, BudgeSpriteAnimationFrame frame, int frameNum)
	{
		// Pops only once per scream: the frame must match the event name for this screen ratio and
		// the 1-based number of the next burstable bubble. The screen ratio must be in the table
		// or the lookup throws.
		if(!m_ShockwaveHit && frame.EventInfo == m_DeviceScaleToTriggerEventDict[ScaleToDevice.ScreenRatio] && frame.EventInt == m_RequestBubbleController.GetNextBurstableBubbleIndex() + 1)
		{
			m_ShockwaveHit = true;
			m_RequestBubbleController.InflateBubble();
		}
	}
	#endregion

	#region Private Functions

	#region Character Animation

	private void PlayTakeBreath()
	{
		if(m_CharacterAnimationController != null)
		{
			AudioManager.Instance.PlaySFX(m_TakeBreath);
			m_CharacterAnimationController.PlayScreamSequence(OnTakeBreathDone);
		}
		// Pauses even when there is no animation controller, in which case nothing later triggers
		// the scream.
		Pause();
	}

	private void OnTakeBreathDone()
	{
		// Resets the hit flag so this scream's shockwave can pop one bubble.
		m_ShockwaveHit = false;
		m_CurrentAudioClip = GetScreamSFX();
		AudioManager.Instance.PlaySFX(m_CurrentAudioClip);

		if(m_Shockwave != null)
		{
			m_Shockwave.gameObject.SetActive(true);
			m_Shockwave.Play();
		}
	}

	private void PlayScream()
	{
		if(m_CharacterAnimationController != null)
		{
			m_CharacterAnimationController.PlayScreamSequence(null);
		}
	}

	#endregion

	// When the timer ends, end the minigame and show the next button
	private void OnMindReadingTimerDone()
	{
		m_MindReadingTimer.gameObject.SetActive(false);
		m_MinigameController.EndMinigame();
		ShowNextButton();
		// The flag is set after the minigame ends and the next button is shown.
		m_GameOver = true;
	}

	// Intro animations
	private void StartIntroTimer()
	{
		// First-time players get a 2 second pause before bubbles appear; later plays wait 0.2
		// seconds.
		float bubbleControllerStartDelay = GenericFunctions.GetPlayedCountForActivity(GameEnums.eActivities.SCREAM_TO_BURST) == 0 ? RequestBubbleController.INTRO_TIMER_FTUX : RequestBubbleController.INTRO_TIMER;
		m_BubbleIntroTimer.Start(bubbleControllerStartDelay);
	}

	#region Bubble Methods
	private void OnBubbleIntroTimerDone()
	{
		m_RequestBubbleController.ActivateNextBubbleLine();
	}

	private void OnBubbleChainsTimerDone()
	{
		m_RequestBubbleController.ActivateAllBubbleChains(GenericFunctions.GetPlayedCountForActivity(GameEnums.eActivities.SCREAM_TO_BURST) == 0);
	}

	private void OnBubblePlacedInPanel()
	{
    // Bubbles placed after the game is over do not restart the minigame.
    if(!m_GameOver)
    {
		  m_MinigameController.Restart();
	  }
	}

	private void OnAllBubblesPlacedInPanel()
	{
		VOController.Instance.PlayVO(new VOController.sVOInfo("MINIGAMES_DONT_FORGET_ITEMS", true, false), null);

		m_RequestPanel.FadeOutPanel();
		m_RequestBubbleController.MoveNextBubbleToCenter();
	}
	#endregion

	private void TriggerTimer()
	{
		// If not initialized yet
		if(!m_MindReadingTimer.IsInitialized)
		{
			// Get the time from the config file
			float time = ConfigurationManager.Instance.GetFloatValue(TIMER_CONFIG_KEY_PREFIX + m_DifficultyLevel, TIMER_DEFAULT_TIME);
			// The timer starts only once and only with a positive configured time.
			if (time > 0)
			{
				// Init and start the timer
				m_MindReadingTimer.gameObject.SetActive(true);
				m_MindReadingTimer.InitTimer(time);
				m_MindReadingTimer.OnMindReadingTimerDoneDelegate += OnMindReadingTimerDone;
				m_MindReadingTimer.StartTimer();
			}
		}
	}

	// ------------------------------------------- Bubble Controller Callbacks --------------------------------------------

	#region Bubble Animation Callbacks
	// After a bubble enters the center, move it down to the mentor
	private void OnBubbleMovedToCenterCallback(RequestBubble bubble)
	{
		m_RequestBubbleController.MoveBubbleToMentor(bubble, false);
	}

	private void OnAllBubblesMovedToCenterCallback()
	{
	}

	// When a single bubble chain is shown
	private void OnBubbleChainsShownCallback(RequestBubble bubble)
	{
	}

	// When all bubble chains are shown, just play intro vo then start the minigame
	private void OnAllBubblesChainsShownCallback()
	{
		// Set before the intro VO so later line callbacks treat bubbles as in-game replacements.
		m_GameStarted = true;

		// If first time playing, start the game once the intro vo has ended
		if(GenericFunctions.GetPlayedCountForActivity(GameEnums.eActivities.SCREAM_TO_BURST) == 0)
		{
			// First play starts from the intro VO callback; later plays poll until no VO is
			// playing.
			PlayCustomVO(INTRO_VO, StartGame);
		}
		// Else just play the intro vo
		else
		{
			PlayCustomVO(INTRO_VO);
			this.StartStoppableCoroutine(WaitForVOCompletedAndStartGame(), true);
		}
	}

	// wait for the vo to end, then tell the mic controller to start
	private IEnumerator WaitForVOCompletedAndStartGame()
	{
		while(VOController.Instance.IsVOPlaying)
		{
			// Checks every 0.3 seconds instead of every frame.
			yield return new WaitForSeconds(.3f);
		}
		StartGame();
	}

	// Make the line and mentor appear
	private void OnBubbleMovedToMentorCallback(RequestBubble bubble)
	{
		bubble.ShowBubbleLine();
	}

	private void OnAllBubblesMovedToMentorCallback()
	{
	}

	// Once all lines are shown, start spewing up the chains to get attached to the mentor
	private void OnBubbleLineShownCallback(RequestBubble bubble)
	{
		// Before the game starts, each shown line moves the bubble to the mentor and restarts the
		// intro timer for the next line.
		if (!m_GameStarted)
		{
			bubble.ChangeState(RequestBubble.eBubbleState.MENTOR_WITH_LINE);
			bubble.ShowBubble(true);
			StartIntroTimer();
		}
		// If a replacement for a popped bubble is set to show up
		else if (m_GameOver)
		{
			m_RequestBubbleController.MoveNextBubbleToCenter();
		}
	}

	private void OnAllBubbleLinesShown()
	{
		// During setup the chains appear after half a second; once the game has started this means
		// the step is done.
		if(!m_GameStarted)
		{
			m_BubbleChainsTimer.m_OnDone = OnBubbleChainsTimerDone;
			m_BubbleChainsTimer.Start(RequestBubbleController.INTRO_CHAINS_TIMER);
		}
		else
		{
			ShowNextButton();
		}
	}

	// -------------------------------------------- Mic Controller Callbacks ---------------------------------------------
	// Call this function when a bubble is hit
	private void OnBubbleHitCallback(RequestBubble bubble)
	{
		// If not initialized yet
		if(!m_MindReadingTimer.IsInitialized)
		{
			// Get the time from the config file
			float time = ConfigurationManager.Instance.GetFloatValue(TIMER_CONFIG_KEY_PREFIX + m_DifficultyLevel, TIMER_DEFAULT_TIME);
			if (time > 0)
			{
				// Init and start the timer
				m_MindReadingTimer.gameObject.SetActive(true);
				m_MindReadingTimer.InitTimer(time);
				m_MindReadingTimer.OnMindReadingTimerDoneDelegate += OnMindReadingTimerDone;
				m_MindReadingTimer.StartTimer();
			}
		}

		Resume();
	}
	#endregion

	// -------------------------------------------- Bubble Animation Callbacks ---------------------------------------------
	private void OnBubbleRevealedCallback(RequestBubble burstBubble)
	{
		m_RequestBubbleController.PlayBubbleCountDownVO();

		// The reminder uses the same index as the bubble, so the reminder list must hold at least
		// as many entries as there are bubbles.
		StepManager.Instance.GameFlow.Reminders[m_RequestBubbleController.GetIndexOfBubble(burstBubble)].WillBeShown = true;

		// Pop the requestBubbleLines
		burstBubble.PopLineBubbles();
	}

	// once a bubble line is popped, tell the scroll controller to move it to the right spot and fade out
	private void OnBubbleLinePoppedCallback(RequestBubble bubble)
	{
		m_RequestPanel.StartPanelSequence(bubble);
	}

	// when all bubbles are revealed, end
	private void OnAllBubblesRevealedCallback()
	{
		m_MindReadingTimer.gameObject.SetActive(false);
		m_MinigameController.EndMinigame();
		// Unlike the timer running out, this does not show the next button.
		m_GameOver = true;
	}

	private AudioClip GetScreamSFX()
	{
		int index;
		// Only two characters have scream clips; any other gives null, and an empty array throws.
		switch(m_SelectedCharacter)
		{
			case GameEnums.eCharacter.DRACULAURA:
			index = UnityEngine.Random.Range(0, m_DraculauraScream.Length);
			return m_DraculauraScream[index];

			case GameEnums.eCharacter.CLAWDEEN_WOLF:
			index = UnityEngine.Random.Range(0, m_ClawdeenScream.Length);
			return m_ClawdeenScream[index];
		}
		return null;
	}
	#endregion

}
