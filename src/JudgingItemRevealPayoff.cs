/*
 * Runs the end-of-judging reward reveal on a panel that slides in from the left, pauses in the
 * centre, and slides out to the right. PlayRewardPayoff sets up the layout from the current
 * achievement's first reward, fades in the background and tweens to the centre. When the tween
 * arrives, JudgingMapProgression plays its payoff and calls back here. That callback starts a 3.5
 * s stay timer and the reveal VFX, whose 0.45 s timer shows the reward. When the stay timer ends,
 * the caller's callback fires and the panel leaves. Both timers advance only in Update while the
 * game is unpaused.
 */
using System;
using System.Collections.Generic;
using TelraTia.Extensions;
using UnityEngine;

public class JudgingItemRevealPayoff : MonoBehaviour
{
    private const float SHOW_ITEM_TIME = 3.5f; //time item icon is displayed in payoff
    private const float WAIT_FOR_ITEM_REVEAL_TIME = 0.45f; //duration of time to wait before revealing item
    private const float MOVE_TIME = 1.5f; //time to move panel in and out of center

    private const float CROWD_SFX_DELAY_TIME = 1f; //time to wait before playing crowd cheer sfx

    private const float BACKGROUND_FADE_TIME = 3.4f;

    private const string ALL_MENTORS_PAYOFF = "Mentors_Payoff"; //final payoff sprite name

    private const string VFX_REVEAL_ANIM_NAME = "Reveal";
    private const string VFX_IDLE_ANIM_NAME = "CloudIdle";

    private const string FINAL_REWARD_CONTAINS = "Skullet"; // The contents of the special last reward that has conditions for looks

    /// <summary>
    /// Panel positions in world space: x = -1250 off the left edge, 0 at the centre, +1250 off the
    /// right edge, all at z = -5.
    /// </summary>
    private readonly Vector3 OFFSCREEN_LEFT_ANCHOR = new Vector3(-1250f, 0.0f, -5.0f);
    private readonly Vector3 CENTER_POSITION = new Vector3(0.0f, 0.0f, -5.0f);
    private readonly Vector3 OFFSCREEN_RIGHT_ANCHOR = new Vector3(1250.0f, 0.0f, -5.0f);
    private readonly Vector3 ALL_MENTORS_REWARD_ANCHOR = new Vector3(-14.9f, -40.7f, -1.1f);
    private readonly Vector3 ALL_MENTORS_REWARD_SCALE = new Vector3(1.5f, 1.5f, 1f);
    private readonly Vector3 SINGLE_MENTOR_REWARD_ANCHOR = new Vector3(39.4f, -42.3f, -1.1f);

    /// <summary>
    /// Called once the stay timer ends, just before the panel starts sliding out.
    /// </summary>
    public delegate void OnItemRevealedDelegate ();

    private OnItemRevealedDelegate m_OnItemRevealed;

    /// <summary>
    /// For any reward that is not the final one, one of these three sprites is picked at random.
    /// </summary>
    private readonly List<string> m_MentorSpriteNames = new List<string>
    {
        "Bloodgood_Payoff",
        "Cleo_Payoff",
        "Conan_Payoff"
    };


    [Header("Reward")]
    [SerializeField]
    private BudgeSprite m_RewardSprite;
    [SerializeField]
    private BudgeSprite m_RewardShadowSprite;
    [SerializeField]
    private BudgeSprite m_GoldStamp;
    [SerializeField]
    private JudgingMapProgression m_MapProgression;

    [SerializeField]
    [Header("Mentor")]
    private BudgeSprite m_MentorSprite;

    [Header("VFX")]
    [SerializeField]
    private Animation m_Animation;

    [Header("SFX")]
    [SerializeField]
    private AudioClip m_PanelInSFX;
    [SerializeField]
    private AudioClip m_PanelOutSFX;

    [SerializeField]
    private AudioClip m_BatsSFX;
    [SerializeField]
    private AudioClip m_CrowdCheerSFX;

    [Header("BG")]
    [SerializeField]
    private GameObject m_Background;

    /// <summary>
    /// Created once and reused. Each run reassigns m_OnDone before calling Start.
    /// </summary>
    private Timer m_StayInCenterTimer = new Timer(0.0f);
    private Timer m_RevealGiftTimer = new Timer(0.0f);

    //----------------------------------------------------------------------
    protected void Awake()
    {
        //always start with it disabled.
        gameObject.SetActive(false);
    }
    //----------------------------------------------------------------------
    protected void Update()
    {
        // Returning here while paused freezes both timers, so the whole reveal sequence pauses
        // too.
        if (PauseManager.Instance.IsPaused) { return; }

        if (m_StayInCenterTimer != null)
        {
            m_StayInCenterTimer.Update();
        }

        if (m_RevealGiftTimer != null)
        {
            m_RevealGiftTimer.Update();
        }
    }
    //----------------------------------------------------------------------
    public void PlayRewardPayoff (OnItemRevealedDelegate callback = null)
    {
        transform.position = OFFSCREEN_LEFT_ANCHOR;

        // The map progression gets its completion callback before the panel becomes active.
        m_MapProgression.Initialize(OnMapProgressionPayoffComplete);

        gameObject.SetActive(true);

        m_GoldStamp.gameObject.SetActive(false);
        m_RewardSprite.gameObject.SetActive(false);

        m_OnItemRevealed = callback;

        // Passing true also collects renderers on inactive children, so those fade in as well.
        Renderer[] renderers = m_Background.GetComponentsInChildren<Renderer>(true);
        this.StartStoppableCoroutine(GenericFunctions.FadeRenderers(renderers, 1f, BACKGROUND_FADE_TIME));

        // A reward name containing "Skullet" counts as the final reward. It gets the larger scale,
        // no shadow and the all-mentors sprite.
        if (StepManager.Instance.GameFlow.CurrentAchievement != null &&
            StepManager.Instance.GameFlow.CurrentAchievement.Rewards[0].m_RewardName.Contains(FINAL_REWARD_CONTAINS))
        {
            m_RewardSprite.transform.localPosition = ALL_MENTORS_REWARD_ANCHOR;
            m_RewardSprite.transform.localScale = ALL_MENTORS_REWARD_SCALE;
            m_RewardShadowSprite.gameObject.SetActive(false);
            m_MentorSprite.SwitchSprite(ALL_MENTORS_PAYOFF);
        }
        else
        {
            m_RewardSprite.transform.localPosition = SINGLE_MENTOR_REWARD_ANCHOR;
            // The integer Random.Range excludes its upper bound, so the index is 0, 1 or 2.
            m_MentorSprite.SwitchSprite(m_MentorSpriteNames[UnityEngine.Random.Range(0, m_MentorSpriteNames.Count)]);
        }

        // The map progression and the VFX take the reward's x and y but keep their own depth, so
        // they share the reward's spot on screen.
        m_MapProgression.transform.localPosition = new Vector3(m_RewardSprite.transform.localPosition.x, m_RewardSprite.transform.localPosition.y, m_MapProgression.transform.localPosition.z);
        m_Animation.transform.localPosition = new Vector3(m_RewardSprite.transform.localPosition.x, m_RewardSprite.transform.localPosition.y, m_Animation.transform.localPosition.z);

        // The icon path and the sprite name both come from Rewards[0]. The panel only tweens to
        // the centre when the loaded object has a BudgeSpriteAtlasData; otherwise it stays off
        // screen and no later step runs.
        BudgeSpriteAtlasData atlasData = (Resources.Load(StepManager.Instance.GameFlow.CurrentAchievement.Rewards[0].m_IconPath) as GameObject).GetComponent<BudgeSpriteAtlasData>();
        if (atlasData != null)
        {
            m_RewardSprite.SwitchCollectionAndSprite(atlasData, StepManager.Instance.GameFlow.CurrentAchievement.Rewards[0].m_RewardName);
            m_RewardShadowSprite.SwitchCollectionAndSprite(atlasData, StepManager.Instance.GameFlow.CurrentAchievement.Rewards[0].m_RewardName);
            // sprite might not be centered around its core meshes center. Its bounds are read while
            // it is active, since an inactive renderer reports empty bounds at the origin.
            m_RewardSprite.gameObject.SetActive(true);
            // Subtracts the pivot-to-bounds-centre offset. For example, with the pivot at (0,0)
            // and the bounds centre at (10,5), the pivot moves to (-10,-5), so the visible centre
            // lands on the old pivot.
            m_RewardSprite.transform.position -= m_RewardSprite.GetComponent<Renderer>().bounds.center - m_RewardSprite.transform.position;
            m_RewardSprite.gameObject.SetActive(false);
            Telemetry.RewardUnlocked(StepManager.Instance.GameFlow.CurrentAchievement.Rewards[0].m_RewardName, StepManager.Instance.GameFlow.Character.ToString());

            AudioManager.Instance.PlaySFX(m_PanelInSFX);
            // iTween finds the oncomplete handler by its name string on gameObject, so renaming
            // OnPanelRachedCenter breaks the chain without a compile error.
            iTween.MoveTo(gameObject, iTween.Hash("position", CENTER_POSITION, "time", MOVE_TIME, "oncomplete", "OnPanelRachedCenter", "oncompletetarget", gameObject));
        }
    }
    //----------------------------------------------------------------------
    private void OnPanelRachedCenter ()
    {
        m_MapProgression.StartPayoff();
    }
    //----------------------------------------------------------------------
    private void OnMapProgressionPayoffComplete ()
    {
        // The stay timer and the VFX start together, so the reward appears 0.45 s into the 3.5 s
        // stay.
        m_StayInCenterTimer.m_OnDone = MovePanelRight;
        m_StayInCenterTimer.Start(SHOW_ITEM_TIME);
        PlayVFX();
    }
    //----------------------------------------------------------------------
    private void PlayVFX ()
    {
        m_Animation.gameObject.SetActive(true);

        m_Animation.Play(VFX_REVEAL_ANIM_NAME);

        m_RevealGiftTimer.m_OnDone = RevealItem;
        m_RevealGiftTimer.Start(WAIT_FOR_ITEM_REVEAL_TIME);
    }
    //----------------------------------------------------------------------
    private void RevealItem ()
    {
        if (StepManager.Instance.GameFlow.CurrentAchievement != null)
        {
            // Only the final reward gets the gold stamp, which PlayRewardPayoff hid at the start.
            if (StepManager.Instance.GameFlow.CurrentAchievement.Rewards[0].m_RewardName.Contains(FINAL_REWARD_CONTAINS))
            {
                m_GoldStamp.gameObject.SetActive(true);
            }
        }

        AudioManager.Instance.PlaySFX(m_BatsSFX);
        // The bats play right away and the crowd cheer after a one-second delay.
        AudioManager.Instance.PlaySFX(m_CrowdCheerSFX, CROWD_SFX_DELAY_TIME);

        m_RewardSprite.gameObject.SetActive(true);
    }
    //----------------------------------------------------------------------
    private void MovePanelRight ()
    {
        if (m_OnItemRevealed != null)
        {
            // The callback fires while the panel is still at the centre, before the exit tween
            // begins.
            m_OnItemRevealed();
        }
        OnPanelLeavesCenter();

        iTween.MoveTo(gameObject, iTween.Hash("position", OFFSCREEN_RIGHT_ANCHOR, "time", MOVE_TIME, "oncomplete", "OnPanelReachedRightAnchor", "oncompletetarget", gameObject));
    }
    //----------------------------------------------------------------------
    private void OnPanelLeavesCenter ()
    {
        // Hides the reveal VFX as the panel leaves, so it does not slide off screen with it.
        m_Animation.gameObject.SetActive(false);

        AudioManager.Instance.PlaySFX(m_PanelOutSFX);
    }
}
