using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The mentor shown inside a reminder bubble: the mentor of the reminder, with her skullet, who
/// cheers when the asked-for item is chosen.
/// </summary>
public class MentorContainer : MonoBehaviour
{
	#region Constants
	public const string IDLE_ANIMATION = "Idle";
	public const string ITEM_CHOSEN_ANIMATION = "ItemChosen";
	#endregion

	#region Fields
	/// <summary>
	/// One animated mentor per GameEnums.eMentor value, in the enum's order.
	/// </summary>
	[SerializeField]
	[Header("Mentors")]
	protected List<Animation> m_Mentors = new List<Animation>();

	[SerializeField]
	protected MentorSkullet m_Skullet;

	/// <summary>
	/// The mentor shown, or null before Initialize.
	/// </summary>
	protected Animation m_CurrentMentor;
	#endregion

	#region Public Methods
	/// <summary>
	/// Shows only that mentor, idling, and her skullet.
	/// </summary>
	public virtual void Initialize(GameEnums.eMentor mentor)
	{
		m_CurrentMentor = null;
		for (int i = 0; i < m_Mentors.Count; i++)
		{
			if (m_Mentors[i] == null)
			{
				continue;
			}

			bool isShown = i == (int)mentor;
			m_Mentors[i].gameObject.SetActive(isShown);
			if (isShown)
			{
				m_CurrentMentor = m_Mentors[i];
				m_CurrentMentor.Play(IDLE_ANIMATION);
			}
		}

		if (m_Skullet != null)
		{
			m_Skullet.Initialize(mentor);
		}
	}

	/// <summary>
	/// The mentor shown cheers once, then idles again.
	/// </summary>
	public virtual void PlayItemChosenAnimation()
	{
		if (m_CurrentMentor != null)
		{
			m_CurrentMentor.Play(ITEM_CHOSEN_ANIMATION);
			m_CurrentMentor.PlayQueued(IDLE_ANIMATION);
		}
	}
	#endregion
}
