/// <summary>
/// The step component the scream-to-burst step view is declared with: the step's objects carry it so
/// the view finds them as its step components.
/// </summary>
public class ScreamToBurstStepComponent : StepComponent
{
}
