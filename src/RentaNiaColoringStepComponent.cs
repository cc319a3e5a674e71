using UnityEngine;

/// <summary>
/// A colouring step component that belongs to a character (face paint, hair colour): its
/// ColoringCanvas is what the photo shoot saves with the character's look.
/// </summary>
public class RentaNiaColoringStepComponent : ColoringStepComponent
{
}
