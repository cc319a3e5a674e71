using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The questions-and-answers tab of the parents' screens: each question button opens its answer
/// (the answer with the same index) and closes the one open before; firing the question of the
/// open answer closes it.
/// </summary>
public class FAQTabView : SubjectObserver
{
	#region Inspector Members
	[SerializeField]
	protected List<UIButton> m_QuestionButtons = new List<UIButton>();

	[SerializeField]
	protected List<GameObject> m_Answers = new List<GameObject>();
	#endregion

	#region Members
	protected int m_OpenAnswerIndex = -1;
	#endregion

	#region Mono
	protected override void Start()
	{
		base.Start();

		foreach (UIButton button in m_QuestionButtons)
		{
			if (button != null)
			{
				button.RegisterObserver(this);
			}
		}
		ShowAnswer(-1);
	}
	#endregion

	#region ISubject
	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);

		UIButton button = subject as UIButton;
		if (button == null || !button.IsFired(subject, args))
		{
			return;
		}

		int index = m_QuestionButtons.IndexOf(button);
		if (index >= 0)
		{
			ShowAnswer(index == m_OpenAnswerIndex ? -1 : index);
		}
	}
	#endregion

	#region Answers
	/// <summary>
	/// Shows the answer at index and hides the others (all of them for -1).
	/// </summary>
	protected void ShowAnswer(int index)
	{
		m_OpenAnswerIndex = index;
		for (int i = 0; i < m_Answers.Count; i++)
		{
			if (m_Answers[i] != null)
			{
				m_Answers[i].SetActive(i == index);
			}
		}
	}
	#endregion
}
