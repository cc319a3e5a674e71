using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reponsible for handling all Multiple choice button will be chosen from here.
/// 
/// Custom Variables :
///		- MultipleChoices
/// 
/// Custom Events :
///		- CLOSE
/// </summary>
public class MultipleChoicePopup : View
{
	// Consts
	protected const string MULTIPLE_CHOICE_BUTTON_PREFAB_PATH = "MultipleChoices/";
	protected const string EXIT_ACTION = "CLOSE";
	protected const string ITEM_LOCATION = "MultipleChoicePopup";

	// Variables
	/// <summary>
	/// Containing the multiple choice that can be proposed to the user.
	/// </summary>
	protected List<MultipleChoice> m_MultipleChoices = new List<MultipleChoice>();
	
	/// <summary>
	/// Raises the view loaded event and initializes this instance with the dedicated parameters.
	/// </summary>
	/// <param name="parameters">Parameters.</param>
	public override void OnViewLoaded(Dictionary<string, object> parameters)
	{
		base.OnViewLoaded(parameters);

		// When the parameter is absent, the list stays empty and the popup closes through the
		// check below.
		if (parameters.ContainsKey("MultipleChoices"))
		{
			m_MultipleChoices = (List<MultipleChoice>)parameters["MultipleChoices"];
		}

		// Fewer than two choices starts closing, but CreateButtons still runs afterwards, so a
		// single choice still gets a button.
		if (m_MultipleChoices.Count <= 1)
		{
			Debug.LogError("Multiple Choice Popup requires at least 2 choices !");
			StartClosingSequence();
		}

		CreateButtons();
	}

	/// <summary>
	/// Hides the custom lock of every choice that is available to the user.
	/// </summary>
	protected override void OnFocusGain()
	{
		base.OnFocusGain();

		foreach (MultipleChoiceUIButton choice in GetComponentsInChildren<MultipleChoiceUIButton>())
		{
			if (IsItemAvailable(choice.Id) && choice.CustomLock != null)
			{
				choice.CustomLock.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Loads and Creates one button per multiple choice.
	/// </summary>
	protected virtual void CreateButtons()
	{
		// The ortho size is half the visible height, so the width follows from the height times
		// the aspect ratio.
		float cameraHeight = CameraManager.Instance.GUICamera.orthographicSize * 2.0f;
		float cameraWidth = cameraHeight * CameraManager.Instance.GUICamera.aspect;
		
		// Splits the width into Count + 1 equal gaps so buttons sit evenly between the screen
		// edges. With a width of 12 and 3 choices, the gap is 3 and the buttons land at x = -3, 0
		// and 3.
		float distanceBetweenButtons = cameraWidth / (m_MultipleChoices.Count + 1);

		for (int i = 0; i < m_MultipleChoices.Count; ++i)
		{
			// Each prefab is loaded by the choice id, and the button's own serialized Id is what
			// later availability checks and clicks report.
			MultipleChoiceUIButton newButton = GameAssetLoader.LoadAssetItem<MultipleChoiceUIButton>(m_MultipleChoices[i].Id, MULTIPLE_CHOICE_BUTTON_PREFAB_PATH);

			if (IsItemAvailable(newButton.Id) && newButton.CustomLock != null)
			{
				newButton.CustomLock.SetActive(false);
			}

			newButton.Action = m_MultipleChoices[i].Action;
			// Parenting before setting localPosition keeps the computed x relative to the popup.
			newButton.transform.parent = transform;
			newButton.transform.localPosition = new Vector3(-cameraWidth / 2 + (i + 1) * distanceBetweenButtons, 0.0f, 0.0f);
			// Clicks come back through OnNotify.
			newButton.RegisterObserver(this);
		}
	}

	/// <summary>
	/// Checks whether the item we're looking to load is available for the user or not.
	/// </summary>
	/// <returns><c>true</c>, if item is available, <c>false</c> otherwise.</returns>
	/// <param name="itemId">Item identifier.</param>
	protected virtual bool IsItemAvailable(string itemId)
	{
		// Subclasses override this to lock choices, and every choice is available by default.
		return true;
	}

	/// <summary>
	/// Do this when the user chooses one of the available item.
	/// </summary>
	/// <param name="buttonId">Button identifier.</param>
	protected virtual void OnItemAvailableClicked(string buttonId, MultipleChoice.eActionType buttonAction)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add("MultipleChoiceChosenId", buttonId);
		parameters.Add("MultipleChoiceAction", buttonAction);

		// We finished selecting the item. The only available action is to close the popup
		FlowManager.Instance.TriggerAction(EXIT_ACTION, parameters);
	}

	/// <summary>
	/// Do this when the user chooses one of the locked item.
	/// </summary>
	/// <param name="buttonId">Button identifier.</param>
	protected virtual void OnItemLockedClicked(string buttonId)
	{
	}

	/// <summary>
	/// Raises the notify event.
	/// </summary>
	/// <param name="subject">Subject.</param>
	/// <param name="args">Arguments.</param>
	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);

		// Only CLICK states from choice buttons are handled here, and other notifications go only
		// to the base class.
		if (subject is MultipleChoiceUIButton && args is ButtonComponent.ButtonState)
		{
			if ((ButtonComponent.ButtonState)args == ButtonComponent.ButtonState.CLICK)
			{
				// OnClickedItem
				string clickedId = ((MultipleChoiceUIButton)subject).Id;
				MultipleChoice.eActionType clickedButtonAction = ((MultipleChoiceUIButton)subject).Action;

				if (IsItemAvailable(clickedId))
				{
					OnItemAvailableClicked(clickedId, clickedButtonAction);
				}
				else
				{
					OnItemLockedClicked(clickedId);
				}
			}
		}
	}
}
