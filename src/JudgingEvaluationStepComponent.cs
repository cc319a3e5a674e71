using UnityEngine;

/// <summary>
/// The step component of the judging step: it marks the parts of a step item (the character on
/// the judging stage) that JudgingEvaluationStepView loads for the step's current component type.
/// The judging itself (bubbles, checkmarks and the reward payoff) is run by the view.
/// </summary>
public class JudgingEvaluationStepComponent : StepComponent
{
}
