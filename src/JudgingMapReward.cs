/*
 * One reward slot on the judging map. Initialize hides the slot, looks up its reward name for the
 * character, location and index, and picks an icon by keyword. It then shows the slot if the
 * reward is already earned, or flags it as the payoff when it is this round's reward.
 * TryShowPayoff only acts on the flagged slot: it plays a bats animation and, 0.25 s later,
 * bounces the icon, and the bounce-done delegate reports back to the progression.
 */
using TelraTia.Extensions;
using UnityEngine;

public class JudgingMapReward : MonoBehaviour
{
    private bool m_IsForPayoff;
    [SerializeField]
    private BudgeSprite m_IconSprite;
    [SerializeField]
    private Animation m_BatsAnimation;
    [SerializeField]
    private BouncyScale m_BouncyScale;

    private const string FACE_ICON_NAME = "Face-Icon";
    private const string HAIR_ICON_NAME = "Hair-Icon";
    private const string TOP_ICON_NAME = "Shirt-icon";
    private const string BOTTOM_ICON_NAME = "Pants-Icon";
    private const string SHOE_ICON_NAME = "Shoe-Icon";
    private const string ACCESSORY_ICON_NAME = "Bag-Icon";
    private const string END_REWARD_ICON_NAME = "SkulletIcon";

    private const float SHOW_ICON_DELAY = 0.25f;

    private readonly Vector3 REVEAL_VFX_POSITION_OFFSET = new Vector3(-25.5f, 35.1f, -1.0f);

    private Timer m_IconDelayTimer = new Timer(0.0f);

    public void Update ()
    {
        if (PauseManager.Instance.IsPaused) { return; }

        if (m_IconDelayTimer != null)
        {
            m_IconDelayTimer.Update();
        }
    }

    public void Initialize (GameEnums.eCharacter character, GameEnums.eLocation location, int index, BouncyScale.OnBounceDone onBounceDoneDelegate = null)
    {
        // Disable on start since this is an optional childed asset
        gameObject.SetActive(false);
        // Not the payoff unless this round's reward is found below
        m_IsForPayoff = false;

        // Every slot gets the delegate, but only the payoff slot starts a bounce in this class.
        m_BouncyScale.OnBounceDoneDelegate = onBounceDoneDelegate;

        string rewardName = CharacterProgressionManager.Instance.FindRewardNameForVenueSelectionScreen(character, location, index);
        string iconName = FindIconNameForReward(rewardName, character);

        m_IconSprite.SwitchSprite(iconName);

        // An already-earned reward is shown but never flagged, even if it matches this round's
        // reward.
        if (AchievementManager.Instance.IsRewardEarned(rewardName) == true)
        {
            gameObject.SetActive(true);
        }
        else if (StepManager.Instance.GameFlow.CurrentAchievement.Rewards[0].m_RewardName == rewardName)
        {
            // if not earned, but is the reward winnied this round, this is the designated payoff, so reveal it
            m_IsForPayoff = true;
            // The bounce is initialized only for the payoff slot, which is the one TryShowPayoff
            // later bounces.
            m_BouncyScale.Initialize();
            gameObject.SetActive(true);
        }
    }

    public void TryShowPayoff ()
    {
        if (m_IsForPayoff == true)
        {
            // The offset is applied in world space from the slot's position.
            m_BatsAnimation.transform.position = this.transform.position + REVEAL_VFX_POSITION_OFFSET;
            m_BatsAnimation.gameObject.SetActive(true);
            m_BatsAnimation.Play();
            m_IconDelayTimer.m_OnDone = ShowIcon;
            m_IconDelayTimer.Start(SHOW_ICON_DELAY);
        }
    }

    private string FindIconNameForReward (string rewardName, GameEnums.eCharacter character)
    {
        // Matching is case-insensitive and the first match wins. For example, "SkulletShirt"
        // becomes "skulletshirt", which hits "shirt" first and gets Shirt-icon. Any name with
        // "acc" in it maps to the bag icon.
        string nameInLowerCase = rewardName.ToLower();

        if (nameInLowerCase.Contains("face"))
            return FACE_ICON_NAME;
        if (nameInLowerCase.Contains("hair"))
            return HAIR_ICON_NAME;
        if (nameInLowerCase.Contains("shirt"))
            return TOP_ICON_NAME;
        if (nameInLowerCase.Contains("skirt"))
            return BOTTOM_ICON_NAME;
        if (nameInLowerCase.Contains("shoe"))
            return SHOE_ICON_NAME;
        if (nameInLowerCase.Contains("acc"))
            return ACCESSORY_ICON_NAME;
        if (nameInLowerCase.Contains("skullet"))
            return character.ToString().EnumToAssetName() + END_REWARD_ICON_NAME;

        // With no keyword match, the empty string is passed to SwitchSprite.
        return string.Empty;
    }

    private void ShowIcon ()
    {
        m_BouncyScale.StartBounce();
    }
}
