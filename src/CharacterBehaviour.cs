using UnityEngine;

/// <summary>
/// What a character is doing (idling, posing, reacting). A Character runs one at a time through
/// ChangeBehaviour, which binds it to the character and plays it; a behaviour that comes to its
/// end reports it through OnBehaviourEnded, and the character goes back to its idle.
/// </summary>
public abstract class CharacterBehaviour
{
	#region Fields
	protected Character m_Character;
	protected CharacterAnimationController m_AnimationController;
	#endregion

	#region Properties
	/// <summary>
	/// The character this behaviour drives; binding it also takes the character's animation
	/// controller.
	/// </summary>
	public Character Character
	{
		get { return m_Character; }
		set
		{
			m_Character = value;
			m_AnimationController = value != null ? value.AnimationController : null;
		}
	}
	#endregion

	#region Behaviour
	/// <summary>
	/// Starts the behaviour on the bound character.
	/// </summary>
	public abstract void PlayBehaviour();

	/// <summary>
	/// Stops the behaviour when the character changes to another one.
	/// </summary>
	public abstract void StopBehaviour();

	/// <summary>
	/// Called when the behaviour has come to its end.
	/// </summary>
	public abstract void OnBehaviourEnded();
	#endregion
}
