using UnityEngine;

/// <summary>
/// All events must be added in the step listener file to allow the event to be sent from the view to the controller.
/// </summary>
public abstract class StepListener : ViewComponent
{
    #region METHODS
    protected StepListener() { }

    /// <summary>
    /// The base implementation does nothing; listeners override it to handle events by name.
    /// </summary>
    public virtual void OnStepEvent<T, U>(StepView<T, U> stepView, T step, string eventName, object parameter = null) where T : Step where U : StepComponent
    {
        //Will call on step event on the current StepView with the event name.
        //The parameter can be used to pass through extra information to the hooked up events if needed.
    }
    #endregion //METHODS
}
