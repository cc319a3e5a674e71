using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A row of toggle buttons of which one is on at a time, like tabs. When one of its buttons fires
/// it becomes the active one, the others go off, and the group notifies its observers with the
/// index (int) of the active button.
/// </summary>
public class ToggleButtonGroup : SubjectObserver
{
	#region Inspector Members
	/// <summary>
	/// The group's buttons, in index order; the toggle buttons among its children when left empty.
	/// </summary>
	[SerializeField]
	protected List<UIToggleButton> m_Buttons = new List<UIToggleButton>();
	#endregion

	#region Mono
	protected override void Start()
	{
		base.Start();

		if (m_Buttons.Count == 0)
		{
			m_Buttons.AddRange(GetComponentsInChildren<UIToggleButton>(true));
		}

		foreach (UIToggleButton button in m_Buttons)
		{
			if (button != null)
			{
				button.RegisterObserver(this);
			}
		}
	}
	#endregion

	#region Active Button
	/// <summary>
	/// Turns on the button at index and every other one off, without notifying.
	/// </summary>
	public void SetActiveButton(int index)
	{
		for (int i = 0; i < m_Buttons.Count; i++)
		{
			if (m_Buttons[i] != null)
			{
				m_Buttons[i].SetToggled(i == index);
			}
		}
	}
	#endregion

	#region ISubject
	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);

		UIToggleButton button = subject as UIToggleButton;
		if (button != null && button.IsFired(subject, args))
		{
			int index = m_Buttons.IndexOf(button);
			if (index >= 0)
			{
				SetActiveButton(index);
				NotifyObservers(index);
			}
		}
	}
	#endregion
}
