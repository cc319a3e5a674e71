using UnityEngine;

/// <summary>
/// Base of the components a view carries beside it to hear from the view (e.g. StepListener,
/// which StepView calls with its step events).
/// </summary>
public abstract class ViewComponent : MonoBehaviour
{
}
