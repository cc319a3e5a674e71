using UnityEngine;

/// <summary>
/// The step component of the photo shoot step: it marks the parts of the character that
/// PhotoTakingStepView loads, whose parent is the character object the photo is taken of.
/// </summary>
public class PhotoTakingStepComponent : StepComponent
{
}
