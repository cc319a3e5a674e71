using UnityEngine;

/// <summary>
/// Gauge in the scream to burst minigame.
/// </summary>
public class ScreamToBurstGauge : PrecisionGauge
{
    private void Awake()
    {
        if (Application.isPlaying)
        {
            int difficulty = GenericFunctions.GetDifficultyForActivity(GameEnums.eActivities.SCREAM_TO_BURST, RequestManager.Instance.GetNextChallengeLevel(StepManager.Instance.GameFlow.CurrentRequest.ActivityName));
            // Setup difficulty parameter
            m_MaxRange = ConfigurationManager.Instance.GetFloatValue("ScreamToBurst_MaxRange_" + difficulty, 0.35f);
            m_MinRange = ConfigurationManager.Instance.GetFloatValue("ScreamToBurst_MinRange_" + difficulty, 0.35f);
            m_SpeedMultiplier = ConfigurationManager.Instance.GetFloatValue("ScreamToBurst_Speed_" + difficulty, 1f);
            // NbChains in configuration file * 3 because we need 3 pump for 1 chain
            m_NbAirIntakesRequired = ConfigurationManager.Instance.GetIntValue("ScreamToBurst_NumberOfChains_" + difficulty, 2) * 3;
        }
    }
}
