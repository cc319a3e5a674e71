/*
 * Runs the judging sequence for a finished request: each request bubble is revealed in turn with
 * timed gaps and gets a checkmark or no-checkmark icon, depending on whether the character's worn
 * theme matches the requested value, and then a reward payoff plays. Control passes in a loop.
 * RevealNextBubble starts the before-reveal timer, and when it ends the bubble controller draws
 * the next bubble line. The controller's line-shown and revealed callbacks judge that bubble and
 * start the after-reveal timer, which either loops back or starts the payoff.
 * m_CurrentBubbleRevealIndex is the cursor shared by all of these steps. The payoff ends only
 * after both the reaction timer and the reward voice-over have finished, and then a flash leads
 * into the photoshoot.
 */
using System.Collections.Generic;
using UnityEngine;
using TelraTia.Extensions;
using ChartboostSDK;

public class JudgingEvaluationStepView : StepView<JudgingEvaluationStep, JudgingEvaluationStepComponent>
{
    #region Constants
    private const float DELAY_BEFORE_BUBBLE_1 = 0.4f;
    private const float DELAY_AFTER_BUBBLE_1 = 1.1f;

    private const float DELAY_BEFORE_BUBBLE_2 = 0.6f;
    private const float DELAY_AFTER_BUBBLE_2 = 0.8f;

    private const float DELAY_BEFORE_BUBBLE_3 = 1.7f;
    private const float DELAY_AFTER_BUBBLE_3 = 1.5f;

    /// <summary>
    /// Filter alpha while the reward payoff plays; the filter fades back to zero once the payoff
    /// calls back.
    /// </summary>
    private const float FILTER_ACTIVE_ALPHA = 0.7f;
    private const float FILTER_DEACTIVE_ALPHA = 0f;

    /// <summary>
    /// Resources paths of the icon attached to a judged bubble; the first is used when
    /// IsRequestFulfilled returns true.
    /// </summary>
    private const string REQUEST_SUCCESSFUL_PREFAB_PATH = "Prefabs/RequestBubble/Checkmark";
    private const string REQUEST_NOT_SUCCESSFUL_PREFAB_PATH = "Prefabs/RequestBubble/NoCheckmark";

    /// <summary>
    /// Substring looked for in the first reward name of the current achievement; a match selects
    /// the character-specific voice-over instead of the generic unlocked-item one.
    /// </summary>
    private const string FINAL_REWARD_CONTAINS = "Skullet";
    #endregion

    #region Editor-exposed variables
    [SerializeField, Header("Bubble")]
    private RequestBubbleController m_RequestBubbleController = null;

    [SerializeField, Header("Payoff")]
    private JudgingItemRevealPayoff m_JudgingPayoff = null;

    [SerializeField]
    private List<AudioClip> m_BubbleRevealSFX = null;

    [SerializeField]
    private AudioClip m_PayoffMusic = null;

    [Header("Filter")]
    [SerializeField]
    private Renderer m_FilterRenderer = null;

    #region Photoshoot music
    [SerializeField, Header("Photoshoot music")]
    private AudioClip m_PhotoshootMusic = null;
    #endregion
    #endregion

    #region Data structures
    /// <summary>
    /// Voice-over names for a matched final reward, keyed by the selected character; a character
    /// missing here makes PlayGiftUnveiledVO throw KeyNotFoundException.
    /// </summary>
    private readonly Dictionary<GameEnums.eCharacter, string> m_FinalRewardVODictionary = 
        new Dictionary<GameEnums.eCharacter, string>()
    {
        { GameEnums.eCharacter.FRANKIE_STEIN, "PAYOFF_WINNING_END_FRANKIE_REACTION2"},
        { GameEnums.eCharacter.DRACULAURA, "PAYOFF_WINNING_END_DRACULAURA_REACTION2" },
        { GameEnums.eCharacter.CLAWDEEN_WOLF, "PAYOFF_WINNING_END_CLAWDEEN_REACTION2" },
        { GameEnums.eCharacter.LAGOONA_BLUE, "PAYOFF_WINNING_END_LAGOONA_REACTION2" },
        { GameEnums.eCharacter.SPECTRA_VONDERGEIST, "PAYOFF_WINNING_END_SPECTRA_REACTION1" }
    };
    /// <summary>
    /// Keys cover reveal indexes 0 to 2 only, so the bubble controller must hold at most three
    /// bubbles or the lookup in RevealNextBubble throws; e.g. the second bubble (index 1) waits 0.6
    /// before its line starts.
    /// </summary>
    private readonly Dictionary<int, float> m_DelayBeforeBubbleDictionary = new Dictionary<int, float>()
    {
        { 0, DELAY_BEFORE_BUBBLE_1 },
        { 1, DELAY_BEFORE_BUBBLE_2 },
        { 2, DELAY_BEFORE_BUBBLE_3 }
    };
    /// <summary>
    /// Read in OnBubbleRevealedCallback before the index is incremented, so judging bubble 1 is
    /// followed by a 0.8 pause before the next bubble or the payoff.
    /// </summary>
    private readonly Dictionary<int, float> m_DelayAfterBubbleDictionary = new Dictionary<int, float>()
    {
        { 0, DELAY_AFTER_BUBBLE_1 },
        { 1, DELAY_AFTER_BUBBLE_2 },
        { 2, DELAY_AFTER_BUBBLE_3 }
    };
    #endregion

    #region Private variables
    private Timer m_PayoffReactionTimer;
    private Timer m_BubbleBeforeRevealTimer;
    private Timer m_BubbleAfterRevealTimer;
    /// <summary>
    /// Index of the bubble being revealed; it starts at 0, rises by one per judged bubble, and also
    /// selects the delays and the reveal sound.
    /// </summary>
    private int m_CurrentBubbleRevealIndex;
    /// <summary>
    /// Set once the reward voice-over reports completion; it is one of the two conditions
    /// OnPayoffReactionTimerDone waits for.
    /// </summary>
    private bool m_AreVOsDone;
    #endregion

    #region Public functions
    /// <summary>
    /// Timers start at zero; their callbacks and durations are set later, in OnViewOpened,
    /// RevealNextBubble and the payoff methods.
    /// </summary>
    public JudgingEvaluationStepView() : base()
    {
        m_PayoffReactionTimer = new Timer(0);
        m_BubbleBeforeRevealTimer = new Timer(0);
        m_BubbleAfterRevealTimer = new Timer(0);
        m_BubbleRevealSFX = new List<AudioClip>();
    }

    protected override void Update()
    {
        base.Update();

        // While paused the timers are not ticked, so every delay in the sequence is frozen rather
        // than skipped.
        if (!PauseManager.Instance.IsPaused)
        {
            if (m_PayoffReactionTimer != null)
            {
                m_PayoffReactionTimer.Update();
            }

            if (m_BubbleBeforeRevealTimer != null)
            {
                m_BubbleBeforeRevealTimer.Update();
            }

            if (m_BubbleAfterRevealTimer != null)
            {
                m_BubbleAfterRevealTimer.Update();
            }
        }

        // Escape (in Unity also the Android back button) returns home unless a Chartboost ad view
        // is showing; this check runs even while paused.
        if (Input.GetKeyUp(KeyCode.Escape) && !Chartboost.isAnyViewVisible())
        {
            HomeButtonOnFire();
        }
    }
    #endregion

    #region Protected functions
    protected override void OnViewOpened()
    {
        base.OnViewOpened();
        // Only alpha is reset to fully clear and the material's colour is kept, so the filter
        // stays hidden until the payoff fades it in.
        m_FilterRenderer.material.color = new Color(m_FilterRenderer.material.color.r, m_FilterRenderer.material.color.g, m_FilterRenderer.material.color.b, FILTER_DEACTIVE_ALPHA);

        // Set up evaluation scene
        AudioManager.Instance.StopCurrentMusic(true);
        // Callbacks and timer handlers must be in place before RevealNextBubble, because the
        // before-reveal timer's completion drives the controller into calling them.
        m_RequestBubbleController.Initialize(onBubbleLineShown:OnBubbleLineShownCallback, onBubbleRevealed:OnBubbleRevealedCallback, onAllBubblesRevealed:OnAllBubblesRevealedCallback);
        m_BubbleBeforeRevealTimer.m_OnDone = OnBeforeBubbleRevealedTimerDone;
        m_BubbleAfterRevealTimer.m_OnDone = OnAfterBubbleRevealedTimerDone;

        RevealNextBubble();
    }

    protected override void OnNextStep()
    {
        base.OnNextStep();

        // Puts the character back to idle when leaving, replacing the reward-received behaviour
        // set during the payoff.
        m_Character.ChangeBehaviour(new IdleBehaviour());
    }
    #endregion

    #region Private functions
    /// <summary>
    /// Finds the item's category and takes the first CharacterCustomizationComponent registered
    /// under it on the persistent Character object. Returns true only when that component has a
    /// theme, the request type contains the category and the request value contains the theme; with
    /// no such component the result is false.
    /// </summary>
    private bool IsRequestFulfilled(int indexOfRequest)
    {
        string requestCategory = RequestManager.Instance.GetItemCategoryType(StepManager.Instance.GameFlow.CurrentRequest.RequestItems[indexOfRequest].RequestType);

        // get character script
        CharacterCustomizationComponent culprit = null;
        foreach (StepComponent stepComponent in StepManager.Instance.PersistentObjects["Character"].Components[requestCategory])
        {
            if (stepComponent is CharacterCustomizationComponent)
            {
                culprit = stepComponent as CharacterCustomizationComponent;
                break;
            }
        }

        if (culprit != null &&
            culprit.CurrentTheme != null && StepManager.Instance.GameFlow.CurrentRequest != null &&
            StepManager.Instance.GameFlow.CurrentRequest.RequestItems[indexOfRequest].RequestType.Contains(requestCategory) &&
            StepManager.Instance.GameFlow.CurrentRequest.RequestItems[indexOfRequest].RequestValue.Contains(culprit.CurrentTheme))
        {
            return true;
        }

        return false;
    }

    private void RevealNextBubble()
    {
        // Past the last bubble nothing starts here; OnAfterBubbleRevealedTimerDone sends that case
        // to the payoff instead.
        if (m_CurrentBubbleRevealIndex < m_RequestBubbleController.NumberOfBubbles)
        {
            m_BubbleBeforeRevealTimer.Start(m_DelayBeforeBubbleDictionary[m_CurrentBubbleRevealIndex]);
            PlayBubbleRevealSFX();
        }
    }

    private void PlayBubbleRevealSFX()
    {
        // The list may hold fewer clips than there are bubbles; bubbles beyond the list reveal
        // without a sound.
        if (m_CurrentBubbleRevealIndex < m_BubbleRevealSFX.Count)
        {
            AudioManager.Instance.PlaySFX(m_BubbleRevealSFX[m_CurrentBubbleRevealIndex]);
        }
    }

    private void OnBubbleLineShownCallback(RequestBubble bubble)
    {
        // Once a bubble's line is drawn, the controller is asked to reveal that same bubble, which
        // leads to OnBubbleRevealedCallback.
        m_RequestBubbleController.RevealBubble(m_RequestBubbleController.GetIndexOfBubble(bubble));
    }

    private void OnBubbleRevealedCallback(RequestBubble burstBubble)
    {
        int indexOfBubble = m_RequestBubbleController.GetIndexOfBubble(burstBubble);

        string prefabPath = string.Empty;
        bool isRequestFulfilled = false;
        if (IsRequestFulfilled(indexOfBubble))
        {
            prefabPath = REQUEST_SUCCESSFUL_PREFAB_PATH;
            isRequestFulfilled = true;
        }
        else
        {
            prefabPath = REQUEST_NOT_SUCCESSFUL_PREFAB_PATH;
        }

        // The loaded prefab is instantiated as a new object and handed to the bubble as its
        // judging icon.
        burstBubble.SetJudgingIcon(Instantiate(Resources.Load(prefabPath)) as GameObject);

        (StepManager.Instance.PersistentObjects["Background"] as BackgroundStepItem).PlayItemSelectionReaction(indexOfBubble, isRequestFulfilled);

        // Uses the index before incrementing so the after-delay matches the bubble just judged;
        // the increment then makes the next RevealNextBubble target the following bubble.
        m_BubbleAfterRevealTimer.Start(m_DelayAfterBubbleDictionary[m_CurrentBubbleRevealIndex]);
        m_CurrentBubbleRevealIndex++;
    }

    private void OnBeforeBubbleRevealedTimerDone()
    {
        m_RequestBubbleController.StartBubbleLineOnNextBubble();
    }

    private void OnAfterBubbleRevealedTimerDone()
    {
        // With three bubbles, the index is 3 after the third is judged, so the payoff starts
        // instead of another reveal.
        if (m_CurrentBubbleRevealIndex < m_RequestBubbleController.NumberOfBubbles)
        {
            RevealNextBubble();
        }
        else
        {
            StartRewardItemPayoff();
        }
    }

    /// <summary>
    /// Nothing happens here; moving on after the last bubble is driven by the after-reveal timer.
    /// </summary>
    private void OnAllBubblesRevealedCallback()
    {
    }

    private void StartRewardItemPayoff()
    {
        AudioManager.Instance.SetMusicAsLooping(false);
        AudioManager.Instance.PlayMusic(m_PayoffMusic, false);

        // Fades the filter towards FILTER_ACTIVE_ALPHA, with a duration argument of 1, while the
        // payoff plays.
        this.StartStoppableCoroutine(GenericFunctions.FadeRenderer(m_FilterRenderer, FILTER_ACTIVE_ALPHA, 1), true);

        // The reaction timer's handler is assigned here, before
        // PlayCharacterRewardReceivedBehaviour can start that timer.
        m_JudgingPayoff.PlayRewardPayoff(PlayCharacterRewardReceivedBehaviour );
        m_PayoffReactionTimer.m_OnDone = OnPayoffReactionTimerDone;
    }

    private void PlayCharacterRewardReceivedBehaviour()
    {
        this.StartStoppableCoroutine(GenericFunctions.FadeRenderer(m_FilterRenderer, FILTER_DEACTIVE_ALPHA, 1), true);

        PlayGiftUnveiledVO();
        m_Character.ChangeBehaviour(new RewardReceivedBehaviour());
        // Starts a reaction window of 3 that runs alongside the voice-over; whichever of the two
        // ends last triggers the flash.
        m_PayoffReactionTimer.Start(3);
    }

    private void OnPayoffReactionTimerDone()
    {
        // Reached from both the timer and OnVOsDone, so the flash and photoshoot music start only
        // on the call where both have finished; e.g. if the voice-over ends first, its call
        // returns early and the later timer completion proceeds.
        if (m_AreVOsDone && m_PayoffReactionTimer.IsDone == true)
        {
            PhotoshootPayoffManager.Instance.FadeFlashIn(new Flash.OnStateCompleted(OnStepFinish), false);
            AudioManager.Instance.SetMusicAsLooping(false);
            AudioManager.Instance.PlayMusic(m_PhotoshootMusic, false);
        }
    }
    #endregion

    #region VO methods
    private void PlayGiftUnveiledVO()
    {
        string voName = string.Empty;
        // Rewards[0] requires the current achievement, when set, to have at least one reward.
        if (StepManager.Instance.GameFlow.CurrentAchievement != null &&
            StepManager.Instance.GameFlow.CurrentAchievement.Rewards[0].m_RewardName.Contains(FINAL_REWARD_CONTAINS) == true)
        {
            voName = m_FinalRewardVODictionary[StepManager.Instance.GameFlow.Character];
        }
        else
        {
            voName = "DRESS_UP_UNLOCKED_ITEM_2";
        }

        // OnVOsDone is passed as the completion callback that records the end of the voice-over.
        VOController.Instance.PlayVO(new VOController.sVOInfo(voName), OnVOsDone);
    }

    private void OnVOsDone()
    {
        m_AreVOsDone = true;
        OnPayoffReactionTimerDone();
    }
    #endregion
}
