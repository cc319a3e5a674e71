using UnityEngine;
/// <summary>
/// All steps that contain new items to be add to the core character
/// should inherit from this class to be a able to add new data.
/// </summary>
public class StepView : StepView<Step, StepComponent> { }
