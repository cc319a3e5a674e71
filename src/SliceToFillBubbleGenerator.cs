/*
 * After the base Awake, sets the global 2D gravity downward to the configured object speed for the
 * current difficulty, with a default of 900. This affects every 2D physics body in the scene.
 */
using UnityEngine;
using SlicingMinigameEngine;

public class SliceToFillBubbleGenerator : SliceableObjectGenerator 
{
    protected override void Awake()
    {
        base.Awake();
        float gravity = ConfigurationManager.Instance.GetFloatValue("SliceToFill_Objects_Speed_" + GenericFunctions.GetDifficultyForActivity(GameEnums.eActivities.SLICE_TO_FILL, RequestManager.Instance.GetNextChallengeLevel(StepManager.Instance.GameFlow.CurrentRequest.ActivityName)), 900f);
		Physics2D.gravity = new Vector2(0, -gravity);
    }
}
