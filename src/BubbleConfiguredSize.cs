/*
 * At Start, multiplies the current scale by a config factor picked by difficulty and by whether
 * this object is named "BubbleBad". The factor defaults to 1, which leaves the scale unchanged.
 */
using UnityEngine;

public class BubbleConfiguredSize : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        int difficulty = GenericFunctions.GetDifficultyForActivity(GameEnums.eActivities.SLICE_TO_FILL, RequestManager.Instance.GetNextChallengeLevel(StepManager.Instance.GameFlow.CurrentRequest.ActivityName));
        if(this.gameObject.name != "BubbleBad")
        {
            // At difficulty 2 the key is "SliceToFill_Positive_BubbleSize_2". Because the factor
            // multiplies rather than sets, it stacks on any scale already present.
            transform.localScale *= ConfigurationManager.Instance.GetFloatValue("SliceToFill_Positive_BubbleSize_" + difficulty, 1);
        }
        else
        {
            transform.localScale *= ConfigurationManager.Instance.GetFloatValue("SliceToFill_Negative_BubbleSize_" + difficulty, 1);
        }
    }
}
