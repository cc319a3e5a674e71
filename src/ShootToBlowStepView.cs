/*
 * Runs the shoot-to-blow minigame screen. Request bubbles are introduced one at a time, then the
 * view zooms in on the character, who fires projectiles at moving bubble containers. Each revealed
 * bubble goes to a request panel slot before the view zooms back out. Two timers, ticked manually
 * in Update, pace the intro: each shown bubble line restarts the intro timer, and the last line
 * starts the chains timer. RequestBubbleController callbacks drive most transitions, and
 * m_GameStarted and m_GameOver make the same callbacks act differently before, during and after
 * play.
 */
using System.Collections;
using System.Collections.Generic;
using TelraTia.Extensions;
using ChartboostSDK;
using UnityEngine;

public class ShootToBlowStepView : StepView<ShootToBlowStep, ShootToBlowStepComponent> {
    /// <summary>
    /// The difficulty level is appended to these prefixes, so level 2 reads
    /// "ShootToBlow_TimeToComplete_2" and "ShootToBlow_BubbleSpeed_2".
    /// </summary>
    private const string TIMER_CONFIG_KEY_PREFIX = "ShootToBlow_TimeToComplete_";
    private const string BUBBLE_SPEED_KEY_PREFIX = "ShootToBlow_BubbleSpeed_";
    /// <summary>
    /// A configured time of zero or less means the mind-reading timer is never shown.
    /// </summary>
    private const float TIMER_DEFAULT_TIME = 0f;
    /// <summary>
    /// These are partial names searched under the character. The matching transforms become the
    /// launcher's arm, head and body pivots and its hand.
    /// </summary>
    private const string ARM_PIVOT_TRANSFORM_NAME = "directionNull";
    private const string HEAD_PIVOT_TRANSFORM_NAME = "anchor_Head_Control";
    private const string BODY_PIVOT_TRANSFORM_NAME = "Anchor_UpperBody_Control";
    private const string HAND_TRANSFORM_NAME = "Null 4";
    private const string AIM_VO = "AIM";
    private const string FIRE_VO = "FIRE";
    /// <summary>
    /// Derived in OnViewLoaded from the next challenge level of the current request. It selects
    /// which speed and timer config entries are read.
    /// </summary>
    private int m_DifficultyLevel;
    /// <summary>
    /// Set in ZoomIn. Until then, bubble line callbacks run the intro sequence.
    /// </summary>
    private bool m_GameStarted;
    /// <summary>
    /// Set by StopGame. Once play has started, this makes each shown bubble line pull the next
    /// bubble to the center.
    /// </summary>
    private bool m_GameOver;
    [SerializeField]
    [Header("Bubble Stuff")]
    private RequestBubbleController m_RequestBubbleController;
    [SerializeField]
    private RequestBubblePanel m_RequestPanel;
    [SerializeField]
    private List<ShootToBlowBubbleContainer> m_BubbleContainers;
    [Header("Zoom")]
    [SerializeField]
    private MinigameZoomController m_ZoomController;
    [SerializeField]
    private ZoomValues m_CharacterZoomValues;
    [Header("ProjectileLauncher")]
    [SerializeField]
    private ProjectileLauncher m_ProjectileLauncher;
    [SerializeField]
    [Header("Timer")]
    private CircularUITimer m_MindReadingTimer;
    [SerializeField]
    [Header("VFX")]
    private ShootToBlowVFXLoader m_VFXLoader;
    /// <summary>
    /// Both timers start with zero length. Start gives them a duration, m_OnDone is attached just
    /// before starting, and they only advance when Update ticks them.
    /// </summary>
    private Timer m_BubbleIntroTimer = new Timer(0f);
    private Timer m_BubbleChainsTimer = new Timer(0f);
    /// <summary>
    /// Ticks both timers each frame so their done callbacks can fire. Escape acts as the home
    /// button unless a Chartboost view is on screen.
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
    /// <summary>
    /// Prepares the view before it opens: idle character, zoom targets, difficulty-based bubble
    /// speed, hidden timer, bubble callbacks and panel delegates.
    /// </summary>
    public override void OnViewLoaded(Dictionary<string, object> parameters)
    {
        base.OnViewLoaded(parameters);
        m_Character.ChangeBehaviour(new IdleBehaviour());
        List<GameObject> characterList = new List<GameObject>();
        characterList.Add(StepManager.Instance.PersistentObjects["Character"].gameObject);
        characterList.Add(StepManager.Instance.PersistentObjects["Background"].gameObject);
        characterList.Add(m_RequestBubbleController.gameObject);
        // The bubble controller zooms together with the character and background, so the bubbles
        // stay framed with them.
        m_ZoomController.Initialize(characterList);
        m_DifficultyLevel = GenericFunctions.GetDifficultyForActivity(GameEnums.eActivities.SHOOT_TO_BLOW, RequestManager.Instance.GetNextChallengeLevel(StepManager.Instance.GameFlow.CurrentRequest.ActivityName));
        // Falls back to a speed of 1 when this difficulty has no configured entry.
        float bubbleSpeed = ConfigurationManager.Instance.GetFloatValue(BUBBLE_SPEED_KEY_PREFIX + m_DifficultyLevel, 1f);
        for (int i = 0; i < m_BubbleContainers.Count; ++i)
        {
            m_BubbleContainers[i].Initialize(bubbleSpeed);
        }
        m_MindReadingTimer.gameObject.SetActive(false);
        m_RequestBubbleController.Initialize(m_DifficultyLevel, OnBubbleMovedToCenterCallback, OnAllBubblesMovedToCenterCallback, OnBubbleMovedToMentorCallback, OnAllBubblesMovedToMentorCallback, OnBubbleChainsShownCallback, OnAllBubblesChainsShownCallback, OnBubbleLineShownCallback, OnAllBubbleLinesShown, OnBubbleLinePoppedCallback, OnBubbleHitCallback, OnBubbleRevealedCallback, OnAllBubblesRevealedCallback);
        // Each bubble placed in a slot resumes play. When all slots are done the view zooms out,
        // which also ends the game.
        m_RequestPanel.OnMoveToSlotDoneDelegate += OnBubblePlacedInPanel;
        m_RequestPanel.OnAllMoveToSlotDoneDelegate += ZoomOut;
        m_RequestPanel.Initialize();
        m_Character.GetComponentInChildren<CharacterCustomization.Customizer>().SetAccessory("Makeup", "Face", true);
    }
    public override void ShowNextButton()
    {
        base.ShowNextButton();
        VOController.Instance.PlayVO(new VOController.sVOInfo("MINIGAMES_END_NEXT", true));
        // Hiding first lets Show run again, even if the base call already showed the button.
        m_NextButton.Hide();
        m_NextButton.Show();
    }
    protected override void PlayGameInstuctionsVO()
    {
        // On the first play (played count 0) both the aim and fire instructions play. Later plays
        // hear only the intro VO.
        if (GenericFunctions.GetPlayedCountForActivity(GameEnums.eActivities.SHOOT_TO_BLOW) == 0)
        {
            PlayCustomVO(AIM_VO);
            PlayCustomVO(FIRE_VO);
        }
        else
        {
            PlayCustomVO(INTRO_VO);
        }
    }
    protected override void OnPreMinigameVOsStarted()
    {
        base.OnPreMinigameVOsStarted();
        // The intro timer starts with the pre-minigame VOs. When it finishes, the next bubble line
        // is activated.
        m_BubbleIntroTimer.m_OnDone = OnBubbleIntroTimerDone;
        StartIntroTimer();
    }
    protected override void OnViewOpened()
    {
        base.OnViewOpened();
        PlayMinigameIntroVOs();
        AudioManager.Instance.PlayMinigameMusic(StepManager.Instance.GameFlow.Character);
    }
    protected override void OnViewClosed()
    {
        base.OnViewClosed();
        VOController.Instance.StopVO(true);
        // Removes delegates attached during the view's life. ZoomOut removes its own panel
        // subscription when it runs.
        m_RequestPanel.OnMoveToSlotDoneDelegate -= OnBubblePlacedInPanel;
        m_ProjectileLauncher.OnCharacterFiredDelegate -= OnCharacterFired;
        m_MindReadingTimer.OnMindReadingTimerDoneDelegate -= OnMindReadingTimerDone;
    }
    /// <summary>
    /// Called only from OnZoomInFinished, so the launcher has already been set up by
    /// InitProjectileLauncher.
    /// </summary>
    private void StartGame()
    {
        m_ProjectileLauncher.StartGame();
        foreach (ShootToBlowBubbleContainer bubbleContainer in m_BubbleContainers)
        {
            bubbleContainer.StartMoving();
        }
    }
    /// <summary>
    /// Play pauses on each revealed bubble and resumes as that bubble lands in its panel slot.
    /// </summary>
    private void ResumeGame()
    {
        m_MindReadingTimer.ResumeTimer();
        m_ProjectileLauncher.ResumeGame();
    }
    private void PauseGame()
    {
        m_MindReadingTimer.PauseTimer();
        m_ProjectileLauncher.PauseGame();
    }
    /// <summary>
    /// Ends play: flags game over so later bubble lines chain to the next bubble, shuts off the
    /// launcher, switches the character to its end behaviour and hides the timer.
    /// </summary>
    private void StopGame()
    {
        m_GameOver = true;
        m_ProjectileLauncher.TurnOffGame();
        m_Character.ChangeBehaviour(new EndShootToBlowBehaviour());
        m_MindReadingTimer.gameObject.SetActive(false);
    }
    private void InitProjectileLauncher()
    {
        // Places the launcher at the character zoom's position offset to match the zoomed-in
        // framing.
        m_ProjectileLauncher.transform.position = m_CharacterZoomValues.GetPositionOffset();
        m_VFXLoader.Load(StepManager.Instance.GameFlow.Character);
        Transform armPivot = null;
        Transform headPivot = null;
        Transform bodyPivot = null;
        Transform handTransform = null;
        // Each search starts from the character root. A transform that is not found stays null.
        GenericFunctions.FindTransformContainingName(ARM_PIVOT_TRANSFORM_NAME, m_Character.transform, ref armPivot);
        GenericFunctions.FindTransformContainingName(HEAD_PIVOT_TRANSFORM_NAME, m_Character.transform, ref headPivot);
        GenericFunctions.FindTransformContainingName(BODY_PIVOT_TRANSFORM_NAME, m_Character.transform, ref bodyPivot);
        GenericFunctions.FindTransformContainingName(HAND_TRANSFORM_NAME, m_Character.transform, ref handTransform);
        m_ProjectileLauncher.OnCharacterFiredDelegate += OnCharacterFired;
        // Only the x component of the zoom scale is passed to the launcher.
        m_ProjectileLauncher.Initialize(armPivot, headPivot, bodyPivot, handTransform, m_CharacterZoomValues.GetScale().x);
        // Each container gets the time a projectile needs to cross the horizontal gap from the
        // hand. For example, with container x = 6, hand x = 2 and Projectile.SPEED of 10, the
        // offset is (6 - 2) / 10 = 0.4.
        for (int i = 0; i < m_BubbleContainers.Count; ++i)
        {
            m_BubbleContainers[i].SetTimeOffset((m_BubbleContainers[i].transform.position.x - handTransform.position.x) / Projectile.SPEED);
        }
    }
    private void ZoomIn()
    {
        // Setting this first makes later bubble line callbacks take the in-game branches instead
        // of the intro ones.
        m_GameStarted = true;
        m_RequestPanel.Show();
        m_Character.ChangeBehaviour(new StartShootToBlowBehaviour());
        // The launcher is initialized here, before the zoom completes and StartGame uses it.
        InitProjectileLauncher();
        PlayGameInstuctionsVO();
        m_ZoomController.ZoomIn(InterpolationAnimation.EaseInOutType.Quad, OnZoomInFinished);
    }
    /// <summary>
    /// Reached either when the mind-reading timer ends or when all panel slots are filled. Removing
    /// itself from the panel delegate stops a later all-slots event from zooming out again.
    /// </summary>
    private void ZoomOut()
    {
        VOController.Instance.PlayVO(new VOController.sVOInfo("MINIGAMES_DONT_FORGET_ITEMS", true));
        m_RequestPanel.OnAllMoveToSlotDoneDelegate -= ZoomOut;
        StopGame();
        m_ZoomController.ZoomOut(InterpolationAnimation.EaseInOutType.Linear, OnZoomOutFinished);
    }
    private void OnZoomInFinished(GameObject gameObject)
    {
        // The aiming hint is requested only on the first play.
        m_ProjectileLauncher.StartHint(GenericFunctions.GetPlayedCountForActivity(GameEnums.eActivities.SHOOT_TO_BLOW) == 0);
        StartGame();
    }
    private void OnZoomOutFinished(GameObject gameObject)
    {
        // Moves the bubble controller back under this view before the bubbles return. Each bubble
        // then goes to the center, then to its mentor, then shows its line, and with m_GameOver
        // set that line calls MoveNextBubbleToCenter for the next bubble.
        m_RequestBubbleController.transform.parent = transform;
        m_RequestPanel.FadeOutPanel();
        m_RequestBubbleController.MoveNextBubbleToCenter();
    }
    private void OnCharacterFired()
    {
        m_Character.ChangeBehaviour(new ShootBehaviour());
    }
    private void OnBubblePlacedInPanel()
    {
        ResumeGame();
    }
    private void StartIntroTimer()
    {
        // A played count of 0 selects the FTUX intro duration; any other count uses INTRO_TIMER.
        float seconds = GenericFunctions.GetPlayedCountForActivity(GameEnums.eActivities.SHOOT_TO_BLOW) == 0 ? RequestBubbleController.INTRO_TIMER_FTUX : RequestBubbleController.INTRO_TIMER;
        m_BubbleIntroTimer.Start(seconds);
    }
    private void OnBubbleIntroTimerDone()
    {
        m_RequestBubbleController.ActivateNextBubbleLine();
    }
    private void OnBubbleChainsTimerDone()
    {
        m_RequestBubbleController.ActivateAllBubbleChains(GenericFunctions.GetPlayedCountForActivity(GameEnums.eActivities.SHOOT_TO_BLOW) == 0);
    }
    private void OnMindReadingTimerDone()
    {
        // Containers are stopped here because ZoomOut, through StopGame, only turns off the
        // launcher.
        foreach (ShootToBlowBubbleContainer bubbleContainer in m_BubbleContainers)
        {
            bubbleContainer.StopMoving();
        }
        ZoomOut();
    }
    /// <summary>
    /// Polls once per frame until no VO is playing, so the zoom-in waits for the current narration.
    /// </summary>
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
        // Runs after every bubble's chains are shown, and hands off to ZoomIn once the VOs finish.
        this.StartStoppableCoroutine(WaitForVOsToFinishAndZoomIn(), true);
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
        // Before play, each shown line makes its bubble visible in the mentor-with-line state and
        // restarts the intro timer, which activates the next line. After game over it pulls the
        // next bubble to the center. During play it does nothing.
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
        // Before play, the last line starts the chains timer. After play, it ends the return
        // sequence with the Next button.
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
        // Only the first hit can create the timer, since IsInitialized guards every later hit.
        if (!m_MindReadingTimer.IsInitialized)
        {
            float timeForMindReading = ConfigurationManager.Instance.GetFloatValue(TIMER_CONFIG_KEY_PREFIX + m_DifficultyLevel, TIMER_DEFAULT_TIME);
            if (timeForMindReading > 0)
            {
                m_MindReadingTimer.gameObject.SetActive(true);
                m_MindReadingTimer.InitTimer(timeForMindReading);
                m_MindReadingTimer.OnMindReadingTimerDoneDelegate += OnMindReadingTimerDone;
                m_MindReadingTimer.StartTimer();
            }
        }
    }
    private void OnBubbleRevealedCallback(RequestBubble burstBubble)
    {
        PauseGame();
        m_RequestBubbleController.PlayBubbleCountDownVO();
        // Flags the reminder at this bubble's index in the controller to be shown.
        StepManager.Instance.GameFlow.Reminders[m_RequestBubbleController.GetIndexOfBubble(burstBubble)].WillBeShown = true;
        // Lifts the bubble one level up the hierarchy so it no longer follows its current parent's
        // movement.
        burstBubble.transform.parent = burstBubble.transform.parent.parent;
        for (int i = 0; i < m_BubbleContainers.Count; ++i)
        {
            // Only containers whose mentor matches the bubble lock's mentor stop. PauseGame does
            // not stop the other containers.
            if(m_BubbleContainers[i].Mentor == burstBubble.Lock.Mentor)
            {
                m_BubbleContainers[i].StopMoving();
            }
        }
        // Popping the line bubbles leads to OnBubbleLinePoppedCallback, which starts the panel
        // slot sequence.
        burstBubble.PopLineBubbles();
    }
    private void OnBubbleLinePoppedCallback(RequestBubble burstBubble)
    {
        m_RequestPanel.StartPanelSequence(burstBubble);
    }
    private void OnAllBubblesRevealedCallback()
    {
        // Same shutdown as StopGame except that m_GameOver stays false. The zoom-out still comes
        // when the panel reports all slots done.
        m_ProjectileLauncher.TurnOffGame();
        m_Character.ChangeBehaviour(new EndShootToBlowBehaviour());
        m_MindReadingTimer.gameObject.SetActive(false);
    }
}
