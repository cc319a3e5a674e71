/// <summary>
/// The step component the slice-to-fill step view is declared with: the step's objects carry it so
/// the view finds them as its step components.
/// </summary>
public class SliceToFillStepComponent : StepComponent
{
}
