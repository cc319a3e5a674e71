using UnityEngine;

public class IdleAnimationCharacterBehaviour : SimpleAnimationCharacterBehaviour
{
	// may be multiple animation modes for character and this is the data for it
	protected CharacterAnimationData m_IdleAnimationData;

	public CharacterAnimationData IdleAnimationData{ get{ return m_IdleAnimationData; } }

	override public void PlayBehaviour()
	{
		// The base behaviour runs first, so the idle animation is requested after whatever setup
		// the base does.
		base.PlayBehaviour();

		// If we have valid animation data, play it
		if (m_AnimationController != null && m_IdleAnimationData != null)
		{
			m_AnimationController.PlayAnimation(m_IdleAnimationData);
		}
	}
}
