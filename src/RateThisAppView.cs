using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The rate popup. It observes the buttons under it: the button with id RATE_BUTTON_ID rates the
/// app, the one with id REMIND_LATER_BUTTON_ID puts the question off (RateThisAppManager does
/// both). When it gets the focus back from a passed parents' gate, it rates the app.
/// </summary>
public class RateThisAppView : View
{
	#region Constants
	public const int RATE_BUTTON_ID = 0;
	public const int REMIND_LATER_BUTTON_ID = 1;
	#endregion

	#region View
	protected override void Awake()
	{
		base.Awake();

		foreach (UIButton button in GetComponentsInChildren<UIButton>(true))
		{
			button.RegisterObserver(this);
		}
	}

	/// <summary>
	/// Back from the parents' gate: a passed gate goes on with the rating.
	/// </summary>
	public override void GainFocus(Dictionary<string, object> parameters)
	{
		base.GainFocus(parameters);

		if (MultiplicationAgeGateView.IsPassed(parameters))
		{
			RateThisAppManager.Instance.HandleRateItPressed();
		}
	}

	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);

		UIButton button = subject as UIButton;
		if (button == null || !button.IsFired(subject, args))
		{
			return;
		}

		switch (button.m_UIButtonID)
		{
		case RATE_BUTTON_ID:
			RateThisAppManager.Instance.HandleRateItPressed();
			break;
		case REMIND_LATER_BUTTON_ID:
			RateThisAppManager.Instance.HandleRemindMeLaterPressed();
			break;
		}
	}
	#endregion
}
