using UnityEngine;

public class StepTarget : MonoBehaviour
{
    // The tag of the biped part where the step element should be added
    [SerializeField]
    public string m_TargetTag = string.Empty;

    public string TargetTag
    {
        get
        {
            return m_TargetTag;
        }
    }
}
