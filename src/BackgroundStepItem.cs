using UnityEngine;

/// <summary>
/// The step item holding a location's backgrounds (the persistent object "Background" of the game
/// flows). It sets up its BackgroundController when it is loaded and passes the step views'
/// requests on to it: the switch to the exterior for the photo shoot and the mentors' reactions.
/// </summary>
public class BackgroundStepItem : StepItem
{
	#region Fields
	[SerializeField]
	[Header("Background")]
	protected BackgroundController m_BackgroundController;

	/// <summary>
	/// True once the exterior replaced the interior; it stays so for the rest of the game flow.
	/// </summary>
	protected bool m_IsOutside = false;
	#endregion

	#region Unity Calls
	/// <summary>
	/// The controller is looked up among the children when none is assigned, then set up with the
	/// interior and the mentors.
	/// </summary>
	protected virtual void Awake()
	{
		if (m_BackgroundController == null)
		{
			m_BackgroundController = GetComponentInChildren<BackgroundController>(true);
		}

		if (m_BackgroundController != null)
		{
			m_BackgroundController.Initialize();
		}
	}
	#endregion

	#region Background
	/// <summary>
	/// Replaces the interior and the mentors with the exterior. BackgroundController can only do
	/// this once, so later calls do nothing.
	/// </summary>
	public virtual void SwitchToOutsideBackground()
	{
		if (m_IsOutside || m_BackgroundController == null)
		{
			return;
		}

		m_IsOutside = true;
		m_BackgroundController.GoToOutside();
	}
	#endregion

	#region Mentors
	/// <summary>
	/// The mentor of the request bubble at that index reacts to the bubble being hit.
	/// </summary>
	public virtual void PlayMentorBubbleHitReaction(int indexOfMentor)
	{
		// The mentors are gone once the exterior is shown.
		if (!m_IsOutside && m_BackgroundController != null)
		{
			m_BackgroundController.PlayMentorBubbleHitReaction(indexOfMentor);
		}
	}

	/// <summary>
	/// The mentor of the request at that index reacts to the judged item: pleased when the request
	/// was met, disappointed otherwise.
	/// </summary>
	public virtual void PlayItemSelectionReaction(int indexOfMentor, bool isRequestFulfilled)
	{
		if (!m_IsOutside && m_BackgroundController != null)
		{
			m_BackgroundController.PlayMentorItemReaction(indexOfMentor, isRequestFulfilled);
		}
	}
	#endregion
}
