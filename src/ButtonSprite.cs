using UnityEngine;

/// <summary>
/// A sprite component of the same kind as BudgeSprite (switched by name from its atlas), used for a
/// button's sprite and for the glow reminder on a button.
/// </summary>
public class ButtonSprite : BudgeSprite
{
}
