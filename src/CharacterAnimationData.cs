using UnityEngine;

/// <summary>
/// One entry of the character animation data: the behaviour id a script asks for (e.g. "Idle",
/// "RewardReceived") and the name of the clip the character's Animation plays for it, with
/// whether that clip loops (idles and poses) or plays once (reactions).
/// </summary>
public class CharacterAnimationData
{
	#region Fields
	private string m_AnimationName;
	private bool m_IsLooping;
	private float m_CrossFadeTime;
	#endregion

	#region Properties
	/// <summary>
	/// The clip name on the character's Animation component.
	/// </summary>
	public string AnimationName
	{
		get { return m_AnimationName; }
	}

	/// <summary>
	/// A looping clip never ends on its own; a finite one ends after its length.
	/// </summary>
	public bool IsLooping
	{
		get { return m_IsLooping; }
	}

	/// <summary>
	/// Seconds used to blend from the previous clip into this one.
	/// </summary>
	public float CrossFadeTime
	{
		get { return m_CrossFadeTime; }
	}
	#endregion

	#region Constructor
	public CharacterAnimationData(string animationName, bool isLooping, float crossFadeTime)
	{
		m_AnimationName = animationName;
		m_IsLooping = isLooping;
		m_CrossFadeTime = crossFadeTime;
	}
	#endregion
}
