/*
 * Fills the judging map with the current location's label and button sprite, and with one
 * JudgingMapReward slot per list entry. Initialize must run before StartPayoff, which asks each
 * slot to reveal itself. When a slot's bounce finishes, two timers start: after 0.65 s an end
 * bounce runs and then hides the asset container, and after 1.0 s the owner's completion callback
 * fires. The timers advance only while the game is unpaused.
 */
using TelraTia.Extensions;
using System.Collections.Generic;
using UnityEngine;

public class JudgingMapProgression : MonoBehaviour
{
    private const string LOCATION_LOCALIZATION_PREFIX = "LOCATION_";
    private const float PAYOFF_END_TIME = 1.0f;
    private const float BOUNCE_WAIT_TIME = 0.65f;

    [SerializeField]
    private BouncyScale m_EndBouncyScale;
    [SerializeField]
    private LocalizedText m_LocationText;
    [SerializeField]
    private BudgeSprite m_ButtonSprite;
    [SerializeField]
    private GameObject m_AssetContainer;
    [SerializeField]
    private AudioClip m_BatsSFX;
    private OnPayoffComplete m_OnPayoffComplete;

    private Timer m_EndPayoffTimer = new Timer(0.0f);
    private Timer m_StartBounceTimer = new Timer(0.0f);

    [SerializeField]
    private List<JudgingMapReward> m_Rewards = new List<JudgingMapReward>();

    public delegate void OnPayoffComplete();

    public void Update()
    {
        if (PauseManager.Instance.IsPaused) { return; }

        if (m_EndPayoffTimer != null)
        {
            m_EndPayoffTimer.Update();
        }

        if (m_StartBounceTimer != null)
        {
            m_StartBounceTimer.Update();
        }
    }

    public void Initialize (OnPayoffComplete onPayoffComplete)
    {
        m_OnPayoffComplete = onPayoffComplete;

        GameEnums.eCharacter character = StepManager.Instance.GameFlow.Character;
        GameEnums.eLocation location = StepManager.Instance.GameFlow.Location;

        // The key is "LOCATION_" plus the enum name, and RefreshText applies it.
        m_LocationText.m_LocalizedKey = LOCATION_LOCALIZATION_PREFIX + location;
        m_LocationText.RefreshText();
        m_ButtonSprite.SwitchSprite(location.ToString().EnumToAssetName());

        for (int i = 0; i < m_Rewards.Count; i++)
        {
            // The list index tells each slot which reward to look up for this character and
            // location.
            m_Rewards[i].Initialize(character, location, i, OnProgressionRewardPayoffCompleteCallback);
        }
    }

    public void StartPayoff()
    {
        for (int i = 0; i < m_Rewards.Count; i++)
        {
            // Every slot is asked, but only a slot flagged as this round's payoff responds.
            m_Rewards[i].TryShowPayoff();
        }

        AudioManager.Instance.PlaySFX(m_BatsSFX);
    }

    /// <summary>
    /// Wired in as each slot's bounce-done delegate. Every call reassigns both callbacks and starts
    /// both timers, so the 1.0 s end comes 0.35 s after the 0.65 s bounce begins.
    /// </summary>
    private void OnProgressionRewardPayoffCompleteCallback()
    {
        m_StartBounceTimer.m_OnDone = OnStartBounceTimerDone;
        m_StartBounceTimer.Start(BOUNCE_WAIT_TIME);

        m_EndPayoffTimer.m_OnDone = OnEndPayoffTimerDone;
        m_EndPayoffTimer.Start(PAYOFF_END_TIME);
    }

    private void OnStartBounceTimerDone()
    {
        m_EndBouncyScale.OnBounceDoneDelegate = OnBounceDoneDelegate;
        m_EndBouncyScale.Initialize();
        m_EndBouncyScale.StartBounce();
    }

    private void OnBounceDoneDelegate()
    {
        m_AssetContainer.SetActive(false);
    }

    private void OnEndPayoffTimerDone()
    {
        // The callback passed to Initialize may be null, so it is checked before calling.
        if (m_OnPayoffComplete != null)
        {
            m_OnPayoffComplete();
        }
    }
}
