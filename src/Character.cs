using UnityEngine;

/// <summary>
/// A character on stage: runs one CharacterBehaviour at a time on the character's model
/// Animation, and goes back to its idle behaviour when a finite behaviour (a reaction) ends.
/// </summary>
public class Character : MonoBehaviour
{
	#region Fields
	private CharacterAnimationController m_AnimationController = new CharacterAnimationController();

	private CharacterBehaviour m_CharacterBehaviour;
	private IdleAnimationCharacterBehaviour m_IdleBehaviour;
	#endregion

	#region Properties
	public CharacterAnimationController AnimationController
	{
		get { return m_AnimationController; }
	}

	/// <summary>
	/// The behaviour running now.
	/// </summary>
	public CharacterBehaviour CharacterBehaviour
	{
		get { return m_CharacterBehaviour; }
	}

	/// <summary>
	/// The behaviour the character goes back to after a finite one. Setting it does not play it.
	/// </summary>
	public IdleAnimationCharacterBehaviour IdleBehaviour
	{
		get { return m_IdleBehaviour; }
		set { m_IdleBehaviour = value; }
	}
	#endregion

	#region Unity Methods
	private void Awake()
	{
		// The model may be loaded later (CharacterBuilder), in which case its Animation is
		// assigned then.
		m_AnimationController.CharacterAnimation = GetComponentInChildren<Animation>(true);
		m_IdleBehaviour = new IdleBehaviour();
	}

	private void Update()
	{
		m_AnimationController.Update(Time.deltaTime);
	}

	private void OnDestroy()
	{
		if (m_CharacterBehaviour != null)
		{
			m_CharacterBehaviour.StopBehaviour();
			m_CharacterBehaviour = null;
		}
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Stops the current behaviour, then binds the new one to this character and plays it.
	/// </summary>
	public void ChangeBehaviour(CharacterBehaviour behaviour)
	{
		if (m_CharacterBehaviour != null)
		{
			m_CharacterBehaviour.StopBehaviour();
		}

		m_CharacterBehaviour = behaviour;

		if (behaviour != null)
		{
			behaviour.Character = this;
			behaviour.PlayBehaviour();
		}
	}

	/// <summary>
	/// Changes to the idle behaviour.
	/// </summary>
	public void PlayIdleBehaviour()
	{
		ChangeBehaviour(m_IdleBehaviour);
	}

	/// <summary>
	/// Called by the running behaviour when it has ended: the character goes back to idle.
	/// </summary>
	public void OnCharacterBehaviourEnded()
	{
		PlayIdleBehaviour();
	}
	#endregion
}
