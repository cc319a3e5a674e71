/*
 * In Awake, replaces each scenario's rate with a config value keyed by scenario name and
 * difficulty, falling back to the serialized rate.
 */
using UnityEngine;
using SlicingMinigameEngine;

public class SliceToFillDispatcher : SliceableObjectDispatcher
{
    private const string SLICE_TO_FILL_PREFIX = "SliceToFill_";
    private const string RATE_SUFFIX = "_Rate_";

	public void Awake()
    {
	    for (int scenario = 0; scenario < m_Scenarios.Count; ++scenario)
	    {
	        SliceableObjectDispatcher.sControlledDispatchingScenario tempScenario = m_Scenarios[scenario];
	        // For a scenario named "Wave" at difficulty 1, the key is "SliceToFill_Wave_Rate_1".
	        tempScenario.ScenarioRate = ConfigurationManager.Instance.GetFloatValue(SLICE_TO_FILL_PREFIX + m_Scenarios[scenario].Scenario.name + RATE_SUFFIX + GenericFunctions.GetDifficultyForActivity(GameEnums.eActivities.SLICE_TO_FILL, RequestManager.Instance.GetNextChallengeLevel(StepManager.Instance.GameFlow.CurrentRequest.ActivityName)), m_Scenarios[scenario].ScenarioRate);
	        // The changed copy must be stored back by index for the new rate to stay in the list.
	        m_Scenarios[scenario] = tempScenario;
	    }
	}
}
