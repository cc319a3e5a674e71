/*
 * Finds which request item matches the current step, then shows, hides or reports the reminder for
 * that item.
 */
using UnityEngine;

public class ReminderController : MonoBehaviour {
	private const int INVALID_INDEX = -1;

	[SerializeField]
	private Reminder m_Reminder;

	private int m_ReminderIndexToShow = INVALID_INDEX;

	public void Initialize() {
		m_ReminderIndexToShow = INVALID_INDEX;
		string stepName = StepManager.Instance.GetCurrentStep().CurrentComponentType;
		for(int i = 0; i < StepManager.Instance.GameFlow.CurrentRequest.RequestItems.Count; ++i) {
			// The first item whose RequestValue contains the step's component type name wins. With
			// no match the index stays -1 and no reminder is shown.
			if(StepManager.Instance.GameFlow.CurrentRequest.RequestItems[i].RequestValue.Contains(stepName)) {
				m_ReminderIndexToShow = i;
				break;
			}
		}
	}

	public void ShowReminder(Reminder.OnReminderGoingOut onReminderGoingOutDelegate, bool triggerCheckmark = false) {
		if(m_ReminderIndexToShow != INVALID_INDEX) {
			// The delegate is added with +=, and the Reminder calls and clears it when it goes
			// out. Without a matching item, the delegate runs immediately instead.
			m_Reminder.OnReminderGoingOutDelegate += onReminderGoingOutDelegate;
			m_Reminder.Show(StepManager.Instance.GameFlow.Reminders[m_ReminderIndexToShow], m_ReminderIndexToShow, triggerCheckmark);
		}
		else if(onReminderGoingOutDelegate != null) {
			onReminderGoingOutDelegate();
			onReminderGoingOutDelegate = null;
		}
	}	
	
	public void HideReminder(bool triggeroffCheckmark = true) {
		if(!m_Reminder.IsHidden && m_ReminderIndexToShow != INVALID_INDEX) {
			m_Reminder.Hide();
		}
	}
	
	public bool HasRequest(ref string requestedItemId) {
		// Writes the matched item's RequestValue through the ref, or an empty string when no item
		// matched.
		requestedItemId = (m_ReminderIndexToShow != INVALID_INDEX ? StepManager.Instance.GameFlow.CurrentRequest.RequestItems[m_ReminderIndexToShow].RequestValue : string.Empty);
		return (m_ReminderIndexToShow != INVALID_INDEX);
	}
}
