/// <summary>
/// The step component the shoot-to-blow and scratch-to-catch step view is declared with: the step's objects carry it so
/// the view finds them as its step components.
/// </summary>
public class ShootToBlowStepComponent : StepComponent
{
}
