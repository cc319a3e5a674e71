using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A sprite animation clip: its frames, shown at a fixed rate, played once or looped.
/// </summary>
[System.Serializable]
public class BudgeSpriteAnimationClip
{
	#region Fields
	[SerializeField]
	protected float m_FramesPerSecond = 30f;
	[SerializeField]
	protected bool m_Loop;
	[SerializeField]
	protected List<BudgeSpriteAnimationFrame> m_Frames = new List<BudgeSpriteAnimationFrame>();
	#endregion

	#region Properties
	public float FramesPerSecond
	{
		get { return m_FramesPerSecond; }
	}

	public bool Loop
	{
		get { return m_Loop; }
	}

	public List<BudgeSpriteAnimationFrame> Frames
	{
		get { return m_Frames; }
	}
	#endregion
}
