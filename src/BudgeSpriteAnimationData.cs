using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The clips of a sprite animation (on the animation's prefab, loaded from Resources), played by
/// a BudgeAnimatedSprite by index.
/// </summary>
public class BudgeSpriteAnimationData : MonoBehaviour
{
	#region Fields
	[SerializeField]
	protected List<BudgeSpriteAnimationClip> m_Clips = new List<BudgeSpriteAnimationClip>();
	#endregion

	#region Properties
	public List<BudgeSpriteAnimationClip> Clips
	{
		get { return m_Clips; }
	}
	#endregion
}
