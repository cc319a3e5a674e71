/*
 * Extends the rate-this-app popup so that the rate button passes through the age gate when it is
 * enabled, while a remind-later button hands off to RateThisAppManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class CustomRateThisAppView : RateThisAppView {

	private enum eButtonIds {
		RATE,
	}

	[SerializeField]
	private UIButton m_RemindLater;

	protected override void Awake() {		
		base.Awake();
		
		SetupButtons();
	}
	
	public override void GainFocus(Dictionary<string, object> parameters) {
		base.GainFocus(parameters);

		// Play VO
		GenericFunctions.OnReturnFromRateThisAppAgeGate(true);
	}
	
	public override void OnNotify(ISubject aSubject, object aArgs) {
		// Only UIButton fire-press events are acted on. The button's numeric ID is cast to
		// eButtonIds, so ID 0 means RATE and any other ID is ignored.
		if (aSubject is UIButton && (eObserverEvent)aArgs == eObserverEvent.UIBUTTON_FIRE_PRESS)
		{
			eButtonIds id = (eButtonIds)(aSubject as UIButton).m_UIButtonID;
			
			switch(id) {
			case eButtonIds.RATE:
				RateBtnClicked();
				break;
			}
		}
	}
	
	private void SetupButtons() {
		m_RemindLater.ButtonFiredResponse += OnRemindLaterButtonPressed;
	}
	
	private void OnRemindLaterButtonPressed() {
		RateThisAppManager.Instance.HandleRemindMeLaterPressed();
	}
	
	private void RateBtnClicked() {		
		if(GameConstants.AGE_GATE_ENABLED) {
			FlowManager.Instance.TriggerAction("GO_TO_AGE_GATE_POPUP");
		} else {
			RateThisAppManager.Instance.HandleRateItPressed();
		}
	}
}
