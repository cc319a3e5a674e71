/*
 * Plays a looked-up animation followed by the character's idle animation, and calls
 * OnBehaviourEnded when the controller reports completion through OnCharacterAnimationCompleted.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class FiniteAnimationCharacterBehaviour : SimpleAnimationCharacterBehaviour
{
	public FiniteAnimationCharacterBehaviour()
	{
	}

	protected virtual void OnCharacterAnimationCompleted(string animationName)
	{
		OnBehaviourEnded();
	}

	protected virtual void PlayAnimation(string animationId)
	{
		List<CharacterAnimationData> animations = new List<CharacterAnimationData>();
		animations.Add(CharacterAnimationDataManager.Instance.GetAnimationData(animationId));
		animations.Add(m_Character.IdleBehaviour.IdleAnimationData);

		PlayAnimation(animations);
	}

	protected virtual void PlayAnimation(List<CharacterAnimationData> animations)
	{
		// Without a controller nothing plays, the completion callback never fires, and the
		// behaviour never reports its end.
		if(m_AnimationController != null)
		{
			m_AnimationController.PlayAnimation(animations, OnCharacterAnimationCompleted);
		}
	}
}
