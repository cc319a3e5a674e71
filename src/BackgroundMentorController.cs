using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The mentors standing in a location's background (the prefab BackgroundController loads). Mentor
/// i is the mentor of the game flow's request i (GameConstants.MENTOR_LIST order); each idles and
/// reacts once to her request bubble being hit or burst and to the judged item, then idles again.
/// </summary>
public class BackgroundMentorController : MonoBehaviour
{
	#region Constants
	public const string IDLE_ANIMATION = "Idle";
	public const string BUBBLE_HIT_ANIMATION = "BubbleHit";
	public const string BUBBLE_BURST_ANIMATION = "BubbleBurst";
	public const string ITEM_CHOSEN_ANIMATION = "ItemChosen";
	public const string ITEM_NOT_CHOSEN_ANIMATION = "ItemNotChosen";
	#endregion

	#region Fields
	/// <summary>
	/// The mentors' animations, one per request, in GameConstants.MENTOR_LIST order.
	/// </summary>
	[SerializeField]
	[Header("Mentors")]
	protected List<Animation> m_MentorAnimations = new List<Animation>();

	[SerializeField]
	[Header("SFX")]
	protected AudioClip m_ItemChosenSFX;

	[SerializeField]
	protected AudioClip m_ItemNotChosenSFX;

	/// <summary>
	/// Shared by all mentors so the same comment is not heard twice in a row.
	/// </summary>
	protected int m_LastCommentIndex = -1;
	#endregion

	#region Public Methods
	/// <summary>
	/// Shows every mentor and starts her idle.
	/// </summary>
	public virtual void Initialize()
	{
		for (int i = 0; i < m_MentorAnimations.Count; i++)
		{
			if (m_MentorAnimations[i] != null)
			{
				m_MentorAnimations[i].gameObject.SetActive(true);
				m_MentorAnimations[i].Play(IDLE_ANIMATION);
			}
		}
	}

	public virtual void PlayMentorBubbleHitReaction(int indexOfMentor)
	{
		PlayReaction(indexOfMentor, BUBBLE_HIT_ANIMATION);
	}

	public virtual void PlayMentorBubbleBurstReaction(int indexOfMentor)
	{
		PlayReaction(indexOfMentor, BUBBLE_BURST_ANIMATION);
	}

	/// <summary>
	/// The mentor shows whether the judged item met her request and comments on it.
	/// </summary>
	public virtual void PlayMentorItemReaction(int indexOfMentor, bool mentorItemSelected)
	{
		if (!PlayReaction(indexOfMentor, mentorItemSelected ? ITEM_CHOSEN_ANIMATION : ITEM_NOT_CHOSEN_ANIMATION))
		{
			return;
		}

		AudioClip sfx = mentorItemSelected ? m_ItemChosenSFX : m_ItemNotChosenSFX;
		if (sfx != null)
		{
			AudioManager.Instance.PlaySFX(sfx);
		}

		// Only the mentors of the requests comment.
		if (indexOfMentor < GameConstants.MENTOR_LIST.Count)
		{
			string[] comments = GetMentorComments(GameConstants.MENTOR_LIST[indexOfMentor], mentorItemSelected);
			VOController.Instance.PlayRandomVONotSameTwiceInARow(comments, ref m_LastCommentIndex);
		}
	}
	#endregion

	#region Private Methods
	/// <summary>
	/// Plays the reaction on the mentor at that index and queues her idle after it. An index
	/// without a mentor does nothing and returns false.
	/// </summary>
	protected bool PlayReaction(int indexOfMentor, string animationName)
	{
		if (indexOfMentor < 0 || indexOfMentor >= m_MentorAnimations.Count || m_MentorAnimations[indexOfMentor] == null)
		{
			return false;
		}

		Animation mentorAnimation = m_MentorAnimations[indexOfMentor];
		mentorAnimation.Play(animationName);
		mentorAnimation.PlayQueued(IDLE_ANIMATION);
		return true;
	}

	/// <summary>
	/// The mentor's comments on a met (filled) or missed (unfilled) request.
	/// </summary>
	protected static string[] GetMentorComments(GameEnums.eMentor mentor, bool isRequestFilled)
	{
		switch (mentor)
		{
			case GameEnums.eMentor.CLEO_DE_NILE:
				return isRequestFilled ? VOConstants.MENTOR_COMMENTS_CLEO_REQUEST_FILLED_ALL : VOConstants.MENTOR_COMMENTS_CLEO_REQUEST_UNFILLED_ALL;
			case GameEnums.eMentor.HEADMISTRESS_BLOODGOOD:
				return isRequestFilled ? VOConstants.MENTOR_COMMENTS_HEADMISTRESS_BLOODGOOD_REQUEST_FILLED_ALL : VOConstants.MENTOR_COMMENTS_HEADMISTRESS_BLOODGOOD_REQUEST_UNFILLED_ALL;
			default:
				return isRequestFilled ? VOConstants.MENTOR_COMMENTS_MONATELLA_GHOSTIER_REQUEST_FILLED_ALL : VOConstants.MENTOR_COMMENTS_MONATELLA_GHOSTIER_REQUEST_UNFILLED_ALL;
		}
	}
	#endregion
}
