using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The rate popup. It observes the buttons under it (the subclass answers them). When it gets the
/// focus back from a passed parents' gate, it rates the app (RateThisAppManager does it).
/// </summary>
public class RateThisAppView : View
{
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
	#endregion
}
