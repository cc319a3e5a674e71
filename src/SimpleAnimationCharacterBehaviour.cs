/*
 * Leaves play and stop empty and, when a character is set, forwards the behaviour's end to it.
 */
using UnityEngine;

public abstract class SimpleAnimationCharacterBehaviour : CharacterBehaviour
{
	public SimpleAnimationCharacterBehaviour()
	{
	}

	public override void PlayBehaviour()
	{
	}

	public override void StopBehaviour()
	{
	}

	public override void OnBehaviourEnded()
	{
		if(m_Character != null)
		{
			m_Character.OnCharacterBehaviourEnded();
		}
	}
}
