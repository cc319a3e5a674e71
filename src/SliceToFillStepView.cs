/*
 * Runs the slice-to-fill minigame screen. Request bubbles are introduced, then the view zooms in
 * while SliceableObjectDispatcher spawns bubbles to slice, and each revealed request bubble goes
 * to a panel slot before the view zooms out. The intro uses two manually ticked timers and
 * RequestBubbleController callbacks, and tutorial completion chooses timer lengths and instruction
 * VOs. m_GameStarted flips the first time the panel reports all slots done, and m_GameOver, set by
 * StopGame, blocks resuming and redirects bubble line callbacks into the closing sequence. Slicing
 * a bad bubble pauses spawning, the cursor and the timer for a penalty sequence before spawning
 * restarts.
 */
using System.Collections;
using System.Collections.Generic;
using TelraTia.Extensions;
using ChartboostSDK;
using SlicingMinigameEngine;
using UnityEngine;

public class SliceToFillStepView : StepView<SliceToFillStep, SliceToFillStepComponent> {
    /// <summary>
    /// The level is appended to this prefix, so level 3 reads "SliceToFill_TimeToComplete_3". The
    /// default of 0 means no timer is shown.
    /// </summary>
    private const string TIMER_CONFIG_KEY_PREFIX = "SliceToFill_TimeToComplete_";
    private const float TIMER_DEFAULT_TIME = 0f;
    /// <summary>
    /// A sliced object of this type gets the penalty effect. Any other type counts as a good slice.
    /// </summary>
    private const string BAD_BUBBLE_ID = "BAD";
    private const string RED_BUBBLE_ID = "RED";
    private const string GREEN_BUBBLE_ID = "GREEN";
    private const string YELLOW_BUBBLE_ID = "YELLOW";
    private const string FINGER_VO = "FINGER";
    /// <summary>
    /// With a value of 1, every good slice plays the reaction VO, because n % 1 is 0 for any n.
    /// </summary>
    private const int GOOD_BUBLES_YAY_COUNT = 1;
    private const int BUBBLE_DESPAWN_COUNT_MAX = 30;
    [Header("Bubble Stuff")]
    [SerializeField]
    private RequestBubbleController m_RequestBubbleController;
    [SerializeField]
    private RequestBubblePanel m_RequestPanel;
    [SerializeField]
    [Header("Slice Engine Controller")]
    protected SliceableObjectDispatcher m_BubbleDispatcher;
    [SerializeField]
    [Header("Timer")]
    protected CircularUITimer m_MindReadingTimer;
    [SerializeField]
    [Header("CountDown")]
    protected CountDown m_Countdown;
    [SerializeField]
    [Header("Tutorial")]
    protected SliceToFillTutorialController m_TutorialController;
    [SerializeField]
    [Header("Zoom")]
    private MinigameZoomController m_ZoomController;
    [Header("ViewBlocker")]
    [SerializeField]
    protected BlackPanel m_BlackPanel;
    private Timer m_BubbleIntroTimer = new Timer(0f);
    private Timer m_BubbleChainsTimer = new Timer(0f);
    /// <summary>
    /// Difficulty derived from the next challenge level. At level 1, spawning goes through the
    /// tutorial until it is completed.
    /// </summary>
    protected int m_CurrentLevel;
    /// <summary>
    /// Limits the mind-reading timer to a single start, on the first slice.
    /// </summary>
    protected bool m_TimerStarted;
    protected bool m_StartedSpawning;
    /// <summary>
    /// Counts good slices, which paces the reaction VO.
    /// </summary>
    protected int m_NbGoodBubbleBurst;
    protected int m_BubbleDespawnCounter;
    protected bool m_BubblesShown;
    protected bool m_IntroVOsDone;
    protected bool m_GameStarted;
    protected bool m_GameOver;
    /// <summary>
    /// Colour IDs of revealed bubbles, kept so their deprecation can be reapplied when spawning
    /// restarts after a bad slice.
    /// </summary>
    private List<string> m_BurstBubbleIDs = new List<string>();
    /// <summary>
    /// False while the bad-bubble penalty runs, true otherwise.
    /// </summary>
    public bool CanBurstChain { get; set; }
    public RequestBubbleController RequestBubbleController { get { return m_RequestBubbleController; } }
    /// <summary>
    /// Optional. When it is null, the penalty waits a fixed two seconds instead of a panel
    /// sequence.
    /// </summary>
    public BlackPanel ViewBlocker { get { return m_BlackPanel; } set { m_BlackPanel = value; } }
    /// <summary>
    /// Advances both timers so their done callbacks fire. Escape acts as the home button while no
    /// Chartboost view is showing.
    /// </summary>
    protected override void Update()
    {
        base.Update();
        if (m_BubbleIntroTimer != null)
        {
            m_BubbleIntroTimer.Update();
        }
        if (m_BubbleChainsTimer != null)
        {
            m_BubbleChainsTimer.Update();
        }
        if (Input.GetKeyUp(KeyCode.Escape) && !Chartboost.isAnyViewVisible())
        {
            HomeButtonOnFire();
        }
    }
    public override void OnViewLoaded(Dictionary<string, object> parameters)
    {
        base.OnViewLoaded(parameters);
        m_CurrentLevel = GenericFunctions.GetDifficultyForActivity(GameEnums.eActivities.SLICE_TO_FILL, RequestManager.Instance.GetNextChallengeLevel(StepManager.Instance.GameFlow.CurrentRequest.ActivityName));
        m_RequestBubbleController.Initialize(m_CurrentLevel, OnBubbleMovedToCenterCallback, OnAllBubblesMovedToCenterCallback, OnBubbleMovedToMentorCallback, OnAllBubblesMovedToMentorCallback, OnBubbleChainsShownCallback, OnAllBubblesChainsShownCallback, OnBubbleLineShownCallback, OnAllBubbleLinesShown, OnBubbleLinePoppedCallback, OnBubbleHitCallback, OnBubbleRevealedCallback, OnAllBubblesRevealedCallback);
        // The one panel subscription made here. Its handler both starts the play phase and ends it
        // with the zoom-out.
        m_RequestPanel.OnAllMoveToSlotDoneDelegate += OnAllBubblesPlacedInPanel;
        m_RequestPanel.Initialize();
        List<GameObject> characterList = new List<GameObject>();
        characterList.Add(StepManager.Instance.PersistentObjects["Character"].gameObject);
        characterList.Add(StepManager.Instance.PersistentObjects["Background"].gameObject);
        // Unlike the bubble controller, only the character and background are zoom targets here.
        m_ZoomController.Initialize(characterList);
        m_MindReadingTimer.gameObject.SetActive(false);
        // Chain bursting starts enabled and is turned off only during the bad-bubble penalty.
        CanBurstChain = true;
        m_Character.GetComponentInChildren<CharacterCustomization.Customizer>().SetAccessory("Makeup", "Face", true);
    }
    public override void ShowNextButton()
    {
        base.ShowNextButton();
        m_NextButton.Hide();
        m_NextButton.Show();
    }
    protected override void OnViewClosed()
    {
        base.OnViewClosed();
        VOController.Instance.StopVO(true);
        m_RequestPanel.OnAllMoveToSlotDoneDelegate -= OnAllBubblesPlacedInPanel;
        m_RequestPanel.OnMoveToSlotDoneDelegate -= ResumeGame;
        m_MindReadingTimer.OnMindReadingTimerDoneDelegate -= OnMindReadingTimerDone;
    }
    protected void OnMindReadingTimerDone()
    {
        StopGame();
    }
    protected override void OnViewOpened()
    {
        base.OnViewOpened();
        PlayMinigameIntroVOs();
        AudioManager.Instance.PlayMinigameMusic(StepManager.Instance.GameFlow.Character);
    }
    protected override void OnPreMinigameVOsStarted()
    {
        base.OnPreMinigameVOsStarted();
        m_BubbleIntroTimer.m_OnDone = OnBubbleIntroTimerDone;
        StartIntroTimer();
    }
    /// <summary>
    /// Handles each sliced object passed in by the dispatcher or the tutorial, branching on its
    /// type.
    /// </summary>
    protected void OnBubbleBurst(SliceableObject sliceableObject)
    {
        // Started first, so a bad first slice pauses a timer that exists.
        TriggerTimer();
        if (sliceableObject.ObjectType.Equals(BAD_BUBBLE_ID))
        {
            ApplyBadBubbleBurstEffect();
        }
        else
        {
            ApplyGoodBubbleBurstEffect();
        }
    }
    protected virtual void StartSpawning()
    {
        // Any level other than 1, or level 1 after the tutorial, spawns at once. Otherwise the
        // tutorial starts with StartSpawning as its callback, and that call takes this branch if
        // TutorialCompleted is then true.
        if (m_CurrentLevel != 1 || m_TutorialController.TutorialCompleted)
        {
            m_StartedSpawning = true;
            m_BubbleDispatcher.StartSpawning();
        }
        else
        {
            m_TutorialController.SelectedCharacter = m_SelectedCharacter.Value;
            m_TutorialController.StartTutorial(StartSpawning, OnBubbleBurst);
        }
    }
    protected virtual void TriggerTimer()
    {
        // Returns early after the first call, so later slices never restart the timer.
        if (m_TimerStarted)
        {
            return;
        }
        m_TimerStarted = true;
        float timeForMindReading = ConfigurationManager.Instance.GetFloatValue(TIMER_CONFIG_KEY_PREFIX + m_CurrentLevel, TIMER_DEFAULT_TIME);
        // The timer appears only when it exists and a non-zero time is configured for this level.
        if (m_MindReadingTimer != null && timeForMindReading != TIMER_DEFAULT_TIME)
        {
            m_MindReadingTimer.gameObject.SetActive(true);
            m_MindReadingTimer.InitTimer(timeForMindReading);
            // Assigned with =, so it replaces any handler already on the delegate instead of
            // adding one.
            m_MindReadingTimer.OnMindReadingTimerDoneDelegate = OnMindReadingTimerDone;
            m_MindReadingTimer.StartTimer();
        }
    }
    protected void OnBubbleDespawn(SliceableObject bubble)
    {
        m_BubbleDespawnCounter++;
        if (m_BubbleDespawnCounter == BUBBLE_DESPAWN_COUNT_MAX)
        {
            m_BubbleDespawnCounter = 0;
        }
    }
    /// <summary>
    /// On the first call, the pre-game line bubbles have reached their slots, so the panel
    /// refreshes and play is marked started. Any later call means the revealed bubbles are placed,
    /// so the view zooms out.
    /// </summary>
    protected void OnAllBubblesPlacedInPanel()
    {
        if (!m_GameStarted)
        {
            m_RequestPanel.RefreshPanel();
            m_GameStarted = true;
        }
        else
        {
            VOController.Instance.PlayVO(new VOController.sVOInfo("MINIGAMES_DONT_FORGET_ITEMS", true));
            m_ZoomController.ZoomOut(InterpolationAnimation.EaseInOutType.Quad, OnZoomOutFinished);
        }
    }
    protected override void PlayGameInstuctionsVO()
    {
        // The finger instruction plays only when the tutorial is completed. Otherwise no
        // instruction VO plays here.
        if (m_TutorialController.TutorialCompleted)
        {
            PlayCustomVO(FINGER_VO);
        }
    }
    private void ResumeGame()
    {
        m_RequestPanel.OnMoveToSlotDoneDelegate -= ResumeGame;
        // Once StopGame has run, the dispatcher and timer stay stopped even if a slot finishes
        // later.
        if (!m_GameOver)
        {
            m_BubbleDispatcher.ResumeGame();
            m_MindReadingTimer.ResumeTimer();
        }
    }
    private void PauseGame()
    {
        m_BubbleDispatcher.PauseGame();
        m_MindReadingTimer.PauseTimer();
    }
    /// <summary>
    /// Reached from the mind-reading timer or when all bubbles are revealed. It sets game over
    /// first, so the despawn and later callbacks see the ended state.
    /// </summary>
    private void StopGame()
    {
        m_GameOver = true;
        m_BubbleDispatcher.StopAndDespawn();
        m_MindReadingTimer.gameObject.SetActive(false);
    }
    private void StartIntroTimer()
    {
        // Uses the FTUX duration until the tutorial is completed.
        float seconds = m_TutorialController.TutorialCompleted ? RequestBubbleController.INTRO_TIMER : RequestBubbleController.INTRO_TIMER_FTUX;
        m_BubbleIntroTimer.Start(seconds);
    }
    private void OnBubbleIntroTimerDone()
    {
        m_RequestBubbleController.ActivateNextBubbleLine();
    }
    private void OnBubbleChainsTimerDone()
    {
        // Passes TutorialCompleted straight to the controller as its flag.
        m_RequestBubbleController.ActivateAllBubbleChains(m_TutorialController.TutorialCompleted);
    }
    private void ZoomIn()
    {
        // Bubble trails are closed before the zoom starts.
        m_RequestBubbleController.CloseAllBubbleTrails();
        PlayGameInstuctionsVO();
        m_ZoomController.ZoomIn(InterpolationAnimation.EaseInOutType.Quad, OnZoomInFinished);
    }
    private void OnZoomInFinished(GameObject gObject)
    {
        // The dispatcher is initialized only after the zoom completes, just before spawning or the
        // tutorial begins.
        m_BubbleDispatcher.Initialize(OnBubbleBurst, OnBubbleDespawn);
        StartSpawning();
    }
    private void OnZoomOutFinished(GameObject gObject)
    {
        // Starts the return chain: center, mentor, line shown, and while m_GameOver is set each
        // shown line moves the next bubble to the center.
        m_RequestPanel.FadeOutPanel();
        m_RequestBubbleController.MoveNextBubbleToCenter();
    }
    private IEnumerator WaitForVOsToFinishAndZoomIn()
    {
        while (VOController.Instance.IsVOPlaying)
        {
            yield return null;
        }
        ZoomIn();
    }
    private void OnBubbleMovedToCenterCallback(RequestBubble bubble)
    {
        m_RequestBubbleController.MoveBubbleToMentor(bubble, false);
    }
    private void OnAllBubblesMovedToCenterCallback()
    {
    }
    private void OnBubbleChainsShownCallback(RequestBubble bubble)
    {
    }
    private void OnAllBubblesChainsShownCallback()
    {
        // Chains shown after play has started do not show the panel or zoom in again.
        if (!m_GameStarted)
        {
            m_RequestPanel.Show();
            this.StartStoppableCoroutine(WaitForVOsToFinishAndZoomIn(), true);
        }
    }
    private void OnBubbleMovedToMentorCallback(RequestBubble bubble)
    {
        bubble.ShowBubbleLine();
    }
    private void OnAllBubblesMovedToMentorCallback()
    {
    }
    private void OnBubbleLineShownCallback(RequestBubble bubble)
    {
        // Before play, each shown line makes its bubble visible and restarts the intro timer to
        // activate the next line. After game over it pulls the next bubble to the center. During
        // play it does nothing.
        if (!m_GameStarted)
        {
            bubble.ChangeState(RequestBubble.eBubbleState.MENTOR_WITH_LINE);
            bubble.ShowBubble(true);
            StartIntroTimer(); 
        }
        else if (m_GameOver)
        {
            m_RequestBubbleController.MoveNextBubbleToCenter();
        }
    }
    private void OnAllBubbleLinesShown()
    {
        // Before play, the last line starts the chains timer. Afterwards it brings up the Next
        // button.
        if (!m_GameStarted)
        {
            m_BubbleChainsTimer.m_OnDone = OnBubbleChainsTimerDone;
            m_BubbleChainsTimer.Start(RequestBubbleController.INTRO_CHAINS_TIMER);
        }
        else
        {
            ShowNextButton();
        }
    }
    private void OnBubbleHitCallback(RequestBubble bubble)
    {
    }
    private void OnBubbleRevealedCallback(RequestBubble burstBubble)
    {
        m_RequestBubbleController.PlayBubbleCountDownVO();
        // The colour ID derived from the lock's mentor is used as the dispatcher object type to
        // deprecate.
        string bubbleID = GenericFunctions.MentorToBubbleColor(burstBubble.Lock.Mentor);
        m_BurstBubbleIDs.Add(bubbleID);
        m_BubbleDispatcher.DeprecateSliceableObjectOfType(bubbleID);
        // Flags the reminder at this bubble's index in the controller to be shown.
        StepManager.Instance.GameFlow.Reminders[m_RequestBubbleController.GetIndexOfBubble(burstBubble)].WillBeShown = true;
        m_RequestPanel.StartPanelSequence(burstBubble);
    }
    private void OnBubbleLinePoppedCallback(RequestBubble burstBubble)
    {
        // Before play, popped line bubbles go straight to a slot. During play the full panel
        // sequence runs.
        if (m_GameStarted)
        {
            m_RequestPanel.StartPanelSequence(burstBubble);
        }
        else
        {
            m_RequestPanel.MoveToSlot(burstBubble);
        }
    }
    private void OnAllBubblesRevealedCallback()
    {
        StopGame();
    }
    /// <summary>
    /// The penalty turns off chain bursting and the cursor, despawns and pauses spawning, pauses
    /// the timer and plays a reaction VO. OnBadBubbleBurstEffectCompleted restores them.
    /// </summary>
    private void ApplyBadBubbleBurstEffect()
    {
        CanBurstChain = false;
        m_BubbleDispatcher.DespawnAndPause();
        m_MindReadingTimer.PauseTimer();
        VOController.Instance.PlayRandomVO(VOConstants.SLICE_TO_FILL_SPECTRA_LAGOONA_BAD_BUBBLE_REACTION_ALL);
        m_BubbleDispatcher.Cursor.Enabled = false;
        // With a BlackPanel, recovery waits for its sequence to finish. Without one, a coroutine
        // waits two seconds.
        if (m_BlackPanel != null)
        {
            m_BlackPanel.OnSequenceFinished = OnBadBubbleBurstEffectCompleted;
            m_BlackPanel.Activate();
        }
        else
        {
            this.StartStoppableCoroutine(WaitForBadBubbleBurstCompleted(), true);
        }
    }
    private IEnumerator WaitForBadBubbleBurstCompleted()
    {
        yield return new WaitForSeconds(2.0f);
        OnBadBubbleBurstEffectCompleted();
    }
    private void OnBadBubbleBurstEffectCompleted()
    {
        // If the game ended during the penalty, nothing restarts and the cursor stays disabled.
        if (!m_GameOver)
        {
            CanBurstChain = true;
            m_BubbleDispatcher.Cursor.Enabled = true;
            m_BubbleDispatcher.StartSpawning();
            // Every colour revealed so far is deprecated again after spawning restarts, in the
            // order the bubbles were revealed.
            for (int j = 0; j < m_BurstBubbleIDs.Count; j++)
            {
                m_BubbleDispatcher.DeprecateSliceableObjectOfType(m_BurstBubbleIDs[j]);
            }
            m_MindReadingTimer.ResumeTimer();
        }
    }
    private void ApplyGoodBubbleBurstEffect()
    {
        m_NbGoodBubbleBurst++;
        // The counter grows on every good slice, and this modulo check sets how often the reaction
        // VO plays.
        if (m_NbGoodBubbleBurst % GOOD_BUBLES_YAY_COUNT == 0)
        {
            VOController.Instance.PlayRandomVO(VOConstants.SLICE_TO_FILL_SPECTRA_LAGOONA_GOOD_BUBBLE_REACTION_ALL);
        }
    }
}
