/*
 * In Awake, sets the base positive and negative spawn rates from config for the current
 * difficulty, each defaulting to 0.5.
 */
using UnityEngine;
using SlicingMinigameEngine;

public class SliceToFillSliceableObjectController : SliceableObjectMinigameController {

    public void Awake()
    {
		int difficulty = GenericFunctions.GetDifficultyForActivity(GameEnums.eActivities.SLICE_TO_FILL, RequestManager.Instance.GetNextChallengeLevel(StepManager.Instance.GameFlow.CurrentRequest.ActivityName));
		// At difficulty 3 the key is "SliceToFill_PositiveSpawnRate_3".
		m_BasePositiveObjectsSpawnRate = ConfigurationManager.Instance.GetFloatValue("SliceToFill_PositiveSpawnRate_"+difficulty, 0.5f);
		m_BaseNegativeObjectsSpawnRate = ConfigurationManager.Instance.GetFloatValue("SliceToFill_NegativeSpawnRate_"+difficulty, 0.5f);
	}
}
