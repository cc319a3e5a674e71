using UnityEngine;

/// <summary>
/// A sprite component of the same kind as BudgeSprite (switched by name from its atlas), used on
/// buttons and glow effects.
/// </summary>
public class AlriLix : BudgeSprite
{
}
