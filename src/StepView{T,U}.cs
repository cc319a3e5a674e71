using TelraTia.Extensions;

using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Utilities;

using StepLayout;

using Code.SharedResources;

[RequireComponent(typeof(SceneLayout))]
/* \addtogroup steps
 * @{ */
/// <summary>
/// Every step view should inherit from this class.
/// </summary>
public class StepView<T, U> : View, ITrayListener
    where T : Step
    where U : StepComponent
{
    protected delegate void OnViewOpenDelegate();

	public enum eStepState
	{
		LOADING,
		PLAYING,
		GOING_TO_PREVIOUS,
		GOING_TO_NEXT,
		EXITING
	}
	public const string MORE_APPS_LOCATION = "InGame";
	///<summary>The selection tray's key</summary>
	public const string SELECTION_TRAY_KEY = "ItemSelection";
	///<summary>The color tray's key</summary>
	public const string COLOR_TRAY_KEY = "ColorSelection";
	public const string COLORING_TRAY_KEY = "ColoringSelection";
	///<summary>Time it should take for objects to transition on screen.</summary>
	private const float TRANSITION_TIME = 0.75f;
 
	/// Component Structure

    public const string ITEM_SELECTION = "ItemSelection";
    public const string COLOR_WHEEL = "ColorWheel";

    protected const int COLOR_WHEEL_SCROLL_SPEED = 450;

	public const string COMPONENT_TYPE_FACE = "Face";
	public const string COMPONENT_TYPE_HAIR = "Hair";
	public const string COMPONENT_TYPE_SHIRT = "Shirt";
	public const string COMPONENT_TYPE_SKIRT = "Skirt";
	public const string COMPONENT_TYPE_SHOES = "Shoes";
	public const string COMPONENT_TYPE_ACCES = "Acc";
	public const string LAST_COMPONENT_IN_DRESS_UP = "Acc";
	
	public const string TRAY_ITEM_SELECTED_EVENT = "TRAY_ITEM_SELECTED_EVENT";
	
	protected const string CONFIG_KEY_REMINDER_TIMER = "Dressup_Reminder_Timer";
	protected const float DEFAULT_REMINDER_TIME = 5f;

	/// Anchor Structure
	[SerializeField]
	protected UIButton m_NextButton;
    
	protected const string FACE_OBJ_NAME = "Face";
	protected const string TOP_HAIR_OBJ_NAME = "topHair";
	protected const string TOP_HAIR_ANCHOR_NAME = "top_Hair";
	protected const string BOTTOM_HAIR_ANCHOR_NAME = "bottom_Hair";
	protected const string BOTTOM_HAIR_OBJ_NAME = "bottomHair";
	protected const string MOUTH_OBJ_NAME = "mouth";
    protected const string INTRO_VO = "INTRO";

	[SerializeField]
	protected StepListener m_StepListener;
	protected Dictionary<string, TrayController> m_TrayControllers = new Dictionary<string, TrayController>();
	protected List<U> m_StepComponents = new List<U>();
	protected float m_CurrentTimeRemainingToPlayCustomVOPrompt = 0f;
    protected T m_Step;
	protected bool m_MoreAppsOpened = false;
    protected eStepState m_StepState = eStepState.LOADING;
	protected bool m_AllTrayClose = false;
	protected bool m_PausePanelClose = false;
	protected SceneLayout m_SceneLayout;
    protected OnViewOpenDelegate m_OnViewOpenDelegate;
    
    protected GameEnums.eCharacter? m_SelectedCharacter = null;
    protected string m_LastSelectedAccessoryID = "1"; //Magic number defines black as default
    protected string m_LastSelectedColorID = "01";
    protected bool m_CanUpdateItemColor = true;
    protected bool m_ForceHideNextButton = true;
    protected bool m_FirstReminderShown = false;
    protected string m_ValidItemId = string.Empty;
    
    protected Character m_Character;
    protected CharacterCustomizationComponent m_CharacterCustomizationComponent; //!<The ram and mask for this component will be swapped with the selected palette.

#region UNITY_CALLS
	protected override void Awake()
	{
		base.Awake();

		StepManager.Instance.StepLoaded();

        // Any method whose name contains "_Awake" (for example StepLayout_Awake) runs here, so
        // partial extensions need no base.Awake call.
        MethodInvoker.CallMethodWithNameContaining<StepView<T, U>>(this, "_Awake");
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if(!MoreAppsManager.IsInstanceNull) {
			MoreAppsManager.Instance.moreAppsOpeningCallback -= MoreAppsOpening;
			MoreAppsManager.Instance.moreAppsFinishedCallback -= MoreAppsClosed;
		}
		m_Step = null;

		if(m_TrayControllers != null) {
			m_TrayControllers.Clear();
			m_TrayControllers = null;
		}

		// EndCustomization is called only when the view is destroyed while exiting, that is after
		// a quit or after the last step.
		if(m_StepState == eStepState.EXITING && !StepManager.IsInstanceNull) {
			StepManager.Instance.EndCustomization();
		}
		
		// Observers registered in LoadStepComponents are removed here so destroyed views are not
		// notified.
		m_StepComponents.ForEach(stepComponent => {
			stepComponent.UnregisterObserver(this);
		});
		
		MethodInvoker.CallMethodWithNameContaining<StepView<T, U>>(this, "_OnDestroy");
	}
	
	protected virtual void Update()
	{

	}
#endregion

#region BASE_VIEW
	public override void OnViewLoaded(Dictionary<string, object> parameters)
	{
		MoreAppsManager.Instance.moreAppsOpeningCallback += MoreAppsOpening;
		MoreAppsManager.Instance.moreAppsFinishedCallback += MoreAppsClosed;

		base.OnViewLoaded(parameters);
		OnStepViewLoaded(parameters);
		if(m_Step != null && m_Step.CanShowMoreApps && StepManager.Instance.GameFlow.MoreAppsEnabled) {
			MoreAppsManager.Instance.ShowMoreAppsButton(MORE_APPS_LOCATION, "Prefabs/MoreApps/MoreAppsButton");			
		} else {
			MoreAppsManager.Instance.HideMoreAppsButton();
		}
	}

	protected override void OnFocusGain()
	{
		base.OnFocusGain();
		PauseManager.Instance.Resume();

		// The navigation key is set on the parameters when a popup returns focus. It drives the
		// same next, previous or quit paths as the buttons.
		if(m_Parameters.ContainsKey("STEP_NAVIGATION_KEY")) {
            switch((string)m_Parameters["STEP_NAVIGATION_KEY"]) {
				case "NEXT_STEP": OnNextStep(); break;
				case "PREVIOUS_STEP": OnPreviousStep(); break;
				case "QUIT_STEP": OnQuit(); break;
			}
		} else {
            // Reset InGameMusic when coming into step from inventory step
			AudioManager.Instance.PlayMusic(StepManager.InGameMusic);
			AudioManager.Instance.SetMusicAsLooping(true);
		}
		
		string from = m_Parameters.GetOrNull<string>("FROM");
		
		if(from == "MULTIPLE_CHOICE_POPUP") {
			// The action arrives boxed as an int and is unboxed to int before the cast to the
			// enum. Boxing the enum value itself would make this unbox throw.
			MultipleChoice.eActionType multipleChoiceAction = (MultipleChoice.eActionType)(int)m_Parameters["MultipleChoiceAction"];
			string multipleChoiceChosenId = m_Parameters
				.GetOrNull<string>("MultipleChoiceChosenId");
			OnFocusGainFromMultipleChoice(multipleChoiceChosenId, multipleChoiceAction);
		}
	}
	
	protected virtual void OnFocusGainFromMultipleChoice(
		string chosenId, MultipleChoice.eActionType action)
	{
		switch(action) {
			case MultipleChoice.eActionType.NOTHING:
				break;
			case MultipleChoice.eActionType.SELECT:
				RetrieveSelectionTray().SelectItemById(chosenId);
				ShowNextButton();
                BeginPausePanelStep(true);
				break;
			case MultipleChoice.eActionType.SKIP_STEP:
				OnStepFinish();
				break;
		}
	}

    protected override void OnViewOpened()
    {
        base.OnViewOpened();

        if (m_Step != null)
        {
            m_StepState = eStepState.PLAYING;

            PlayIntroVOs();
            m_CurrentTimeRemainingToPlayCustomVOPrompt = m_Step.CustomVOPromptTime;

            if (m_Step.MultipleChoices != null && m_Step.MultipleChoices.Count > 0)
            {
                ShowMultipleChoicePopup();
            }
            else
            {
                if (m_Step.ShowPausePanel())
                {
                    BeginPausePanelStep(true);
                }

                if (m_Step.IsStepOptional)
                {
                    ShowNextButton();
                }
            }
        }
    }

    protected override void StartOpeningSequence()
    {
        PausePrompt();
        StepManager.Instance.OnStepStarted();
        base.StartOpeningSequence();
    }

    /// <summary>
    /// The base closing sequence is not called directly here. It is deferred until AllTraysClosed
    /// and PausePanelClosed have both reported true.
    /// </summary>
    protected override void StartClosingSequence()
    {
        StepManager.Instance.OnStepClosing();
        CloseTrays(AllTraysClosed);
    }

    protected override void StartFocusLosingSequence()
    {
        base.StartFocusLosingSequence();

        if (m_NextButton != null)
        {
            PulseNextButtonAnimation pulseNextButtonAnimation = m_NextButton.GetComponent<PulseNextButtonAnimation>();
            if (pulseNextButtonAnimation != null)
            {
                pulseNextButtonAnimation.PausePrompt();
            }
        }
    }

    public virtual void ShowNextButton()
    {
        if (m_NextButton != null)
        {
            m_NextButton.gameObject.SetActive(true);
            PulseHint hint = m_NextButton.gameObject.GetComponent<PulseHint>();
            if (hint != null)
            {
                hint.StartPulsing(true, true);
            }
        }
    }

    public virtual void HideNextButton()
    {
        if (m_NextButton != null)
        {
            m_NextButton.gameObject.SetActive(false);
            PulseHint hint = m_NextButton.gameObject.GetComponent<PulseHint>();
            if (hint != null)
            {
                hint.StopPulsing(true);
            }
        }
    }
#endregion

#region LOAD_STEP

	public virtual void LoadStep()
	{
		// The order matters. Persistent objects must exist before components are searched inside
		// them and before START actions look them up. Unused objects are deactivated last, after
		// actions have run.
		LoadPersistentObjects();
		LoadStepComponents();
		LoadTrays();
		ExecuteActions(StepAction.eActionTime.START);
		DeactivateUnusedObjects();
		
		// This reflectively calls every method whose name contains "OnStepLoaded", including
		// OnStepLoaded itself, so subclasses hook in by naming convention.
		MethodInvoker.CallMethodWithNameContaining<StepView<T, U>>(this, "OnStepLoaded");
	}
#endregion

#region STEP_FUNCTIONALITY
	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);
		if(m_NextButton != null && m_NextButton.IsFired(subject, args)) {
			OnStepFinish();
		}
	}

	protected void AllTraysClosed(bool traysClosed)
	{
		m_AllTrayClose = traysClosed;

		if(m_AllTrayClose && m_PausePanelClose) {
            PausePanelController.Instance.UnloadPausePanel();
            base.StartClosingSequence();
		}
	}

    /// <summary>
    /// This mirrors AllTraysClosed. The pause panel is unloaded and the base closing sequence runs
    /// only once the tray flag is also true.
    /// </summary>
    protected void PausePanelClosed(bool PauseClosed)
    {
        m_PausePanelClose = PauseClosed;
        if (m_AllTrayClose && m_PausePanelClose)
        {
            PausePanelController.Instance.UnloadPausePanel();
            base.StartClosingSequence();
        }
    }

	/// <summary>
	/// Executes the next step.
	/// </summary>
	protected virtual void OnNextStep()
	{
		ExecuteActions(StepAction.eActionTime.END);
		
		// The END actions above run on every call. Navigation only happens while PLAYING, so a
		// second call after the state has changed runs the actions again but does not advance
		// twice.
		if(m_StepState == eStepState.PLAYING) {
			// On the last step the state becomes EXITING. OnDestroy checks for that state to call
			// EndCustomization.
			if(StepManager.Instance.IsLastStep())
				m_StepState = eStepState.EXITING;
			else
				m_StepState = eStepState.GOING_TO_NEXT;

			// OnStepChanged reads m_StepState to choose the next or previous step, so the state
			// must be set before it is called.
			OnStepChanged();
			StepManager.Instance.GoToNextStep(m_Step.StepParameters);
		}
	}

	protected virtual void OnStepFinish()
	{
		OnFinish();

		// When outro VOs exist, advancing is deferred to OnOutroVOsEnded. Otherwise VO is stopped
		// and the view advances immediately.
		if(m_Step != null && m_Step.OutroVOs != null && m_Step.OutroVOs.Count > 0)  {
			PlayOutroVOs();
		} else {
			VOController.Instance.StopVO(true);
			SendEvent("END_STEP");
			OnNextStep();
		}
	}

	protected virtual void OnPreviousStep()
	{
		// The state is set before GoToPreviousStep and OnStepChanged so that OnStepChanged looks
		// up the previous step.
		m_StepState = eStepState.GOING_TO_PREVIOUS;
		StepManager.Instance.GoToPreviousStep();
		OnStepChanged();
	}

	protected virtual void OnQuit()
	{
		m_StepState = eStepState.EXITING;
		StepManager.Instance.ExitCustomization();
	}

	protected virtual void OnStepChanged()
	{
		HideNextButton();

		Step step = null;
		if(m_StepState == eStepState.GOING_TO_NEXT) {
			step = StepManager.Instance.GetNextStep();
		} else if(m_StepState == eStepState.GOING_TO_PREVIOUS) {
			step = StepManager.Instance.GetPreviousStep();
		}
		
		// With a target step, the pause panel follows that step's setting. Without one (exiting),
		// the panel is hidden only if the current step showed it.
		if(step != null) {
            BeginPausePanelStep(step.ShowPausePanel());
		} else if(m_Step.ShowPausePanel()) {
            BeginPausePanelStep(false);
		}
	}
#endregion

#region EXITING_STEP

	protected virtual void OnStepViewLoaded(Dictionary<string, object> parameters)
	{
		if (m_NextButton != null)
		{
			m_NextButton.RegisterObserver(this);
            HideNextButton();
		}

		if (parameters.ContainsKey("STEP"))
		{
			m_Step = (T)parameters["STEP"];

			// When arriving backwards, items the step added earlier are cleared before LoadStep
			// rebuilds the step.
			if (parameters.ContainsKey("STEP_NAVIGATION_KEY") && (string)parameters["STEP_NAVIGATION_KEY"] == "PREVIOUS_STEP")
			{
				Reset();
			}

			LoadStep();
		}
		else
		{
			Debug.LogError(" Step key not found ");
		}
	}
	
	protected virtual void Reset()
	{
		if(m_Step != null)
		{
			m_Step.ClearAddedItems();
		}
	}
	
    protected virtual void BeginPausePanelStep(bool showPauseButton)
    {
		if(showPauseButton) {
			// When Show returns false, no panel animation will report. The panel is treated as
			// closed right away so the closing flags can still both become true.
			if(!PausePanelController.Instance.Show()) {
				PausePanelClosed(true);
			}
		} else {
            ClosePauseUi(PausePanelClosed);
        }
    }

	protected virtual void LoadTrays()
	{
		if(m_Step.TrayDatas != null)
		{
			foreach(KeyValuePair<string, TrayData> trayData in m_Step.TrayDatas)
			{
				TrayController trayController = GameAssetLoader.LoadAssetItem<TrayController>(trayData.Value.TrayPrefabName, "Tray/");
				if(trayController != null)
				{
					OnTrayLoaded(trayController);
					trayController.InitTray(trayData.Value);
					trayController.TrayListener = this;
					m_TrayControllers.Add(trayData.Key, trayController);
					// This runs after each tray is added, but it acts only once the selection tray
					// exists. Trays loaded before it do nothing here.
					CenterTrayOnSelectedItem();
				}
			}
		}
	}
	
	protected virtual void OnTrayLoaded(TrayController trayController)
	{
		trayController.transform.parent = transform;
	}

	protected virtual void MoreAppsOpening()
	{
		m_MoreAppsOpened = true;
	}
	
	protected virtual void MoreAppsClosed()
	{
		m_MoreAppsOpened = false;
	}

	/// <summary>
	/// Sends the step event.
	/// </summary>
	/// <param name="eventName">Event name.</param>
	/// <param name="parameter">The events additional parameters. </param>
	protected virtual void SendEvent(string eventName, object parameter = null)
	{
		if(m_StepListener != null)
		{
			m_StepListener.OnStepEvent(this, m_Step, eventName, parameter);
		}
	}
#endregion

#region TRAYS
	protected virtual void CloseTrays(UIPanel.PanelAnimationCompleteDelegate trayFinished)
	{
		bool closingFinished = true;
		foreach(TrayController trayController in m_TrayControllers.Values)
		{
			// closingFinished stays true only when every tray is already CLOSED. This snapshot is
			// taken before CloseTray is called below.
			closingFinished &= trayController.TrayState == TrayController.eState.CLOSED;
		}
		
		bool listenerSet = false;
		foreach(KeyValuePair<string, TrayController> trayPair in m_TrayControllers)
		{
			bool wasClosed = trayPair.Value.TrayState == TrayController.eState.CLOSED;
			trayPair.Value.CloseTray();
			// The completion callback is attached only to the first tray that closes now. The
			// panel animation of that one tray stands for the whole group.
			if(!listenerSet && !wasClosed && trayPair.Value != null && trayPair.Value.UIPanel != null)
			{
				trayPair.Value.UIPanel.PanelAnimationComplete = trayFinished;
				listenerSet = true;
			}
		}
		
		// With no trays, or when no tray closing now has a UIPanel, no animation will report back.
		// The callback is invoked immediately so closing is never left waiting.
		if(!listenerSet && trayFinished != null)
		{
			trayFinished(true);//!<To prevent cases that have no trays or do not have any animation.;
		}
		
		if(m_TrayControllers.Count == 0 || closingFinished)
		{
			AllTraysClosed(true);
		}
        // This always hides the pause UI while closing. Its completion goes to PausePanelClosed,
        // which supplies the second flag the closing sequence waits for.
        BeginPausePanelStep(false);
	}

    protected virtual void ClosePauseUi(PausePanelController.PanelAnimationCompleteDelegate PauseFinished)
	{
        PausePanelController.Instance.PanelAnimationComplete = PauseFinished;
        PausePanelController.Instance.Hide();
	}

	protected virtual void OpenTrays()
	{
		foreach(KeyValuePair<string, TrayController> trayPair in m_TrayControllers)
		{
			if(trayPair.Value.AutoOpenTray)
			{
				trayPair.Value.OpenTray();
			}
		}
	}
#endregion
	
	
#region VO
	public virtual void PausePrompt()
	{
		m_CurrentTimeRemainingToPlayCustomVOPrompt = 0f;
	}
	
	public virtual void ResumePrompt()
	{
		m_CurrentTimeRemainingToPlayCustomVOPrompt = m_Step.CustomVOPromptTime;
	}
	
	public virtual bool PlayCustomVO(string customVOKey, VOController.OnQueuedVOEnded onQueueVOEnded = null)
	{
		bool isPlayingCustomVO = m_Step.CustomVOs.ContainsKey(customVOKey);
		if(isPlayingCustomVO) {
			List<VOController.sVOInfo> vos = m_Step.CustomVOs[customVOKey];
			int randomIndex = Random.Range(0, vos.Count);
			VOController.Instance.PlayVO(vos[randomIndex], onQueueVOEnded);
		}

		return isPlayingCustomVO;
	}

    protected virtual void PlayIntroVOs()
    {
        if (m_Step.FirstCycleIntroVOs.Count > 0) {
            foreach (List<VOController.sVOInfo> voInfos in m_Step.FirstCycleIntroVOs) {
                if (voInfos.Count > 0) {
                    int indexToPlay = Random.Range(0, voInfos.Count);
                    VOController.Instance.PlayVO(voInfos[indexToPlay], null);
                }
            }
        } else {
            foreach (List<VOController.sVOInfo> voInfos in m_Step.IntroVOs) {
                if (voInfos.Count > 0) {
                    int indexToPlay = Random.Range(0, voInfos.Count);
                    VOController.Instance.PlayVO(voInfos[indexToPlay], null);
                }
            }
        }
    }
#endregion

#region STEP_ACTIONS
	protected virtual void PlayOutroVOs()
	{
		foreach(List<VOController.sVOInfo> voInfos in m_Step.OutroVOs) {
			if(voInfos.Count > 0) {
				int indexToPlay = Random.Range(0, voInfos.Count);
				// Every queued outro VO gets OnOutroVOsEnded as its end callback. If that fires
				// once per VO, OnNextStep is called more than once, and only the PLAYING check
				// stops a repeated advance.
				VOController.Instance.PlayVO(voInfos[indexToPlay], OnOutroVOsEnded);
			}
		}
	}

	protected virtual void OnOutroVOsEnded()
	{
        OnNextStep();
	}

	/// <summary>
	/// Called when an item is selected.
	/// </summary>
	/// <param name="itemContainer">Item container.</param>
	protected virtual void OnItemSelected(string trayName, ItemContainer itemContainer)
	{
	}

	/// <summary>
	/// Called when an item is dragged.
	/// </summary>
	/// <param name="trayName">Tray name.</param>
	/// <param name="itemContainer">Item container.</param>
	protected virtual void OnItemDragged(string trayName, ItemContainer itemContainer)
	{
		
	}

	/// <summary>
	/// Called when an item is dropped.
	/// </summary>
	/// <param name="trayName">Tray name.</param>
	/// <param name="itemContainer">Item container.</param>
	protected virtual void OnItemDropped(string trayName, ItemContainer itemContainer)
	{
	}

	protected virtual void OnPastilleSelected(ItemContainer itemContainer)
	{
	}
#endregion

#region STEP_ACTIONS
	protected virtual void ExecuteActions(StepAction.eActionTime actionTime)
	{
		if(m_Step != null && m_Step.Actions != null)
		{
			foreach(StepAction stepAction in m_Step.Actions)
			{
				if(stepAction.ActionTime == actionTime &&
				   StepManager.Instance.PersistentObjects.ContainsKey(stepAction.ItemID))
				{
					StepItem stepItem = StepManager.Instance.PersistentObjects[stepAction.ItemID];
					if(stepItem)
					{
						stepItem.ExecuteAction(stepAction);
					}
				}
			}
		}
	}
#endregion

#region LOAD_PERSISTENT_OBJECTS
	protected virtual void LoadPersistentObjects()
	{
		if(m_Step.StepItemDatas != null)
		{
			foreach(StepItemData stepObject in m_Step.StepItemDatas.Values)
			{
				StepItem stepItem = StepManager.Instance.LoadPersistentObject(stepObject.Name);
				// The component list is refreshed so newly loaded customization components are
				// found by GetComponentsInChildren in LoadStepComponents.
				stepItem.RefreshComponentList(); //!< Need To call in order to load new customization components
			}
		}
	}
#endregion
	

#region LOAD_COMPONENTS
	protected virtual void LoadStepComponents()
	{
		// With no current component type, no components are collected and m_StepComponents stays
		// empty. Several methods index m_StepComponents[0].
		if(!string.IsNullOrEmpty(m_Step.CurrentComponentType))
		{
			foreach(KeyValuePair<string, StepItemData> stepObject in m_Step.StepItemDatas)
			{
				if(stepObject.Value.IsPrimaryView && IsActiveOnStart(stepObject.Value))
				{
					// This indexer throws if the key is missing. It relies on
					// LoadPersistentObjects having loaded every StepItemData beforehand.
					StepItem stepItem = StepManager.Instance.PersistentObjects[stepObject.Key];
					if(stepItem != null)
					{
						StepComponent[] stepComponents = stepItem.gameObject.GetComponentsInChildren<U>(true);
						if(stepComponents != null)
						{
							foreach(StepComponent stepComponent in stepComponents)
							{
								if(stepComponent.ID == m_Step.CurrentComponentType)
								{
									m_StepComponents.Add(stepComponent as U);
									stepComponent.RegisterObserver(this);
									stepComponent.gameObject.SetActive(true);
								}
							}
						}
					}
				}
			}
		}
		
		MethodInvoker.CallMethodWithNameContaining<StepView<T, U>>(this, "OnStepComponentsLoaded");
	}
	
	protected virtual void LoadStepComponents(string newComponentType)
	{
		// The old components are unregistered and cleared before reloading, so switching type does
		// not leave duplicate observers or stale entries.
		m_StepComponents.ForEach(stepComponent => {
			stepComponent.UnregisterObserver(this);
		});
		
		m_StepComponents.Clear();
		m_Step.CurrentComponentType = newComponentType;
		LoadStepComponents();
	}
	
	protected virtual void DeactivateUnusedObjects()
	{
		if(m_Step.StepItemDatas != null)
		{
			foreach(StepItemData stepObject in m_Step.StepItemDatas.Values)
			{
				StepItem stepItem = StepManager.Instance.LoadPersistentObject(stepObject.Name);
				if(stepItem != null) {
					stepItem.gameObject.SetActive(IsActiveOnStart(stepObject));
				}
			}
		}
	}
	
	protected virtual void ShowMultipleChoicePopup()
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add("MultipleChoices", m_Step.MultipleChoices);
		FlowManager.Instance.TriggerAction("GO_TO_MULTIPLE_CHOICE_POPUP", parameters);
	}
	
	protected virtual bool IsActiveOnStart(StepItemData stepObject)
	{
		if(stepObject.IsActiveOnSelection)
		{		
			// Objects that activate on selection are active only when the step parameters hold a
			// string list under ActivationKey containing ActivationValue. In every other case they
			// are inactive, and IsActiveOnStart is ignored.
			if(m_Step.StepParameters != null &&
			   m_Step.StepParameters.ContainsKey(stepObject.ActivationKey) && 
			   ((List<string>)m_Step.StepParameters[stepObject.ActivationKey]).Contains(stepObject.ActivationValue))
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		
		return stepObject.IsActiveOnStart;
	}
#endregion

#region GENERAL
	protected virtual void CenterTrayOnSelectedItem()
	{
		Achievement currentAchievement = StepManager.Instance.GameFlow.CurrentAchievement;
		if(currentAchievement != null)
		{
			TrayController selectionTray = RetrieveSelectionTray();
			if(selectionTray != null)
			{
				List<ScrollDataItem> scrollDataItem = selectionTray.TrayDataController.ScrollItemController.ScrollData.m_ComponentList;
				for(int i = 0; i < scrollDataItem.Count; i++)
				{
					// Only the first item that satisfies an achievement requirement is pulsed and
					// snapped to.
					if(currentAchievement.ContainsRequirement(scrollDataItem[i].m_ItemId, m_Step.AchievementRequirementType))
					{
						selectionTray.StartConstantPulse(scrollDataItem[i].m_ItemId);
						selectionTray.TrayDataController.ScrollItemController.SnapToItem(i);
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Retrieves the selection tray. It retrieves the normal
	/// selection tray, or the coloring tray if the step has
	/// no normal selection tray.
	/// </summary>
	/// <returns>The selection tray.</returns>
	protected virtual TrayController RetrieveSelectionTray()
	{
		TrayController selectionTray = null;
		// The normal selection tray takes priority. The coloring tray is used only as a fallback,
		// and the result is null when neither exists.
		if(m_TrayControllers.ContainsKey(SELECTION_TRAY_KEY)) {
			selectionTray = m_TrayControllers[SELECTION_TRAY_KEY];
		} else if(m_TrayControllers.ContainsKey(COLORING_TRAY_KEY)) {
			selectionTray = m_TrayControllers[COLORING_TRAY_KEY];
		}
		
		return selectionTray;
	}
#endregion
	
	/// <summary>
	/// Sets the state of the selection components.
	/// </summary>
	/// <param name="activate">True or false.</param>
	protected virtual void ActivateStepComponents(bool activate)
	{
		m_StepComponents.ForEach(selectionComponent => {
			selectionComponent.IsActive = activate;
		});
	}

	protected virtual void OnColorChanged(Color color)
	{
		foreach(StepComponent stepComponent in m_StepComponents)
		{
			stepComponent.OnColorChanged(color);
		}

		foreach(TrayController trayController in m_TrayControllers.Values) {
			// The color tray is skipped so it does not recolor itself from its own selection.
			if(trayController.TrayID != COLOR_TRAY_KEY) {
				trayController.OnColorChanged(color);
			}
		}
		
		UpdateLastColor(color);
	}

#region ITrayListener
	public virtual void OnItemTouchTap(string trayName, ItemContainer itemContainer)
	{
		switch(trayName)
		{
			case SELECTION_TRAY_KEY:
			OnItemSelected(trayName, itemContainer);
			break;
			
			case COLORING_TRAY_KEY:
			OnPastilleSelected(itemContainer);
			break;
		}

		// This throws if trayName is not a loaded tray key.
		m_TrayControllers[trayName].OnItemSuccessfullySelected(itemContainer.m_ItemId);
	}

	public virtual void OnItemTouchDrag(string trayName, ItemContainer itemContainer)
	{
		OnItemDragged(trayName, itemContainer);
	}

	public virtual void OnItemTouchDrop(string trayName, ItemContainer itemContainer)
	{
		OnItemDropped(trayName, itemContainer);
	}

	/// <summary>
	/// Called when a tray item is selected. This method can be used
	/// by any tray but handle any specific behavior for COLOR_TRAY_KEY.
	/// Why? You can't add a listener from a UIEventListener in a Grid
	/// (it's the limitation of NGUI). We do not rely on OnPress but on 
	/// OnCenter which is called by the ScrollItemController when is
	/// centered instead; thus, this method is here, because it's straight
	/// forward to add a listener not in the Grid but in any component (e.g. 
	/// in the TrayDataController).
	/// </summary>
	/// <param name="trayName">Tray name.</param>
	/// <param name="dataItem">Data item.</param>
	public virtual void OnTrayItemSelected(string trayName, ScrollDataItem dataItem)
	{
		switch(trayName)
		{
			case COLOR_TRAY_KEY:
			// The data item is expected to be a ColorScrollDataItem. Any other type makes the cast
			// null and throws on .Color.
			OnColorChanged((dataItem as ColorScrollDataItem).Color);
			break;
		}
	}
#endregion

#region STEP_LAYOUT

	/// #############################
	/// ##### Step Layout Ext. ######
	/// #############################

   	public void OnPostStepViewLoaded()
	{

	}

	/// <summary>
	/// Function is called on the MonoBehaviour's Awake methood. This method is
	/// added so it's not needed to call base.Awake() on StepView's inherithance tree.
	/// </summary>
	protected void StepLayout_Awake()
	{
		m_SceneLayout = GetComponent<SceneLayout>();
	}

	/// <summary>
	/// Function is called on the MonoBehaviour's OnDestroy methood. This method is
	/// added so it's not needed to call base.OnDestroy() on StepView's inherithance tree.
	/// </summary>
	protected void StepLayout_OnDestroy()
	{
		m_SceneLayout = null;
	}

	/// <summary>
	/// Registers each recipe item to it's stuff. This was created to allow inheritance funcions to
	/// be able to extend this method even after it's called on step layout using sendMessage.
	/// If you want your items to be able to be extended, please consider using
	/// StepLayout_RegisterRecipeItems() method, so it can be extended via StepLayout_RegisterRecipeItems_Ext().
	/// </summary>
	public virtual void StepLayout_RegisterRecipeItems()
	{
		Dictionary<string, StepItem> recipeItems = StepManager.Instance.PersistentObjects;
		foreach(StepItem item in recipeItems.Values) {
			if(m_Step.StepItemDatas.ContainsKey(item.ItemID))
			{
				Transform Anchor = m_SceneLayout.GetAnchor(m_Step.SceneLayout, m_Step.StepItemDatas[item.ItemID].AnchorId);
				if(m_Step.StepItemDatas[item.ItemID].TransitionToAnchor) {
					// The next button is disabled during the anchor transition and re-enabled by
					// Invoke after TRANSITION_TIME (0.75 s). Each animated item schedules its own
					// re-enable.
					EnableNextButton(false);
					iTween.MoveTo(item.gameObject, Anchor.transform.position, TRANSITION_TIME);
					iTween.ScaleTo(item.gameObject, Anchor.localScale, TRANSITION_TIME);
					Invoke("InvokeRedirectionEnableNextButton", TRANSITION_TIME);
				} else {
					item.transform.position   = Anchor.position;
					item.transform.localScale = Anchor.localScale;
				}
			}
		}
	}

	protected virtual void StepLayout_OnStepComponentsLoaded()
	{
		StepLayout_RegisterRecipeItems();
	}

	protected virtual void EnableNextButton(bool enable = true)
	{
		m_NextButton.GetComponentsInChildren<Collider>(true).ToList().ForEach(collider => {
			collider.enabled = enable;
		});
		m_NextButton.GetComponentsInChildren<Renderer>(true).ToList().ForEach(renderer => {
			renderer.enabled = enable;
		});
	}

	/// <summary>
	/// Calls the EnableNextButton method.
	/// </summary>
	private void InvokeRedirectionEnableNextButton()
	{
		EnableNextButton(true);
	}
#endregion
	
#region ANALYTICS
	
	public override void CloseView(Dictionary<string, object> parameters)
	{
		base.CloseView(parameters);
		
		// Telemetry is skipped when leaving through the home button, or when no component was
		// loaded: the step type comes from the first loaded component.
		if(!m_IsHomeButtonPressed && m_StepComponents.Count > 0) {
			// -- check self for screen_name in closing
			switch (m_StepComponents[0].ID) {
				case COMPONENT_TYPE_SHIRT:
					Telemetry.TopComplete(m_LastSelectedColorID, m_LastSelectedAccessoryID);
					break;
				case COMPONENT_TYPE_SKIRT:
				Telemetry.BottomComplete(m_LastSelectedColorID, m_LastSelectedAccessoryID);
					break;
				case COMPONENT_TYPE_SHOES:
				Telemetry.ShoesComplete(m_LastSelectedColorID, m_LastSelectedAccessoryID);
					break;
				case COMPONENT_TYPE_ACCES:
					Telemetry.AccessoriesComplete(m_LastSelectedColorID, m_LastSelectedAccessoryID);
					break;
			}
		}
	}
#endregion

#region DRESSUP_REMINDERS

	/// <summary>
	/// Initializes the dressup tutorial for further steps in the dressup process.
	/// </summary>
	protected virtual void InitializeDressupTutorial()
	{
	}

	/// <summary>
	/// Shows the first reminder after some time of inactivity, to show that's interactive.
	/// </summary>
	protected virtual void ShowFirstReminder()
	{
		if(StepManager.Instance.GameFlow.IsInFreePlayMode) {
			StartTutorial();
		} else if(DressupTutorialController.TutorialCompleted) {
			m_ForceHideNextButton = false;
		}
	}

	/// <summary>
	/// Shows the reminder after an idle period, to ask to change something.
	/// </summary>
	protected virtual void ShowReminder()
	{
		// Intented to be left blank on purpose.
	}

	protected virtual void HideReminder(bool triggerOffCheckmark = true)
	{
		// Intented to be left blank on purpose.
	}

	protected virtual void StartTutorial()
	{
		m_FirstReminderShown = true;
	}

	protected virtual void OnTutorialStageFinished()
	{
		EnableNextButton(true);
		TryStartReminderTimer();
	}

	protected virtual void OnTutorialCompleted()
	{
		EnableNextButton(true);
		TryStartReminderTimer();
	}

	protected virtual bool IsRequestFulfilled()
	{
		return true;
	}

	protected virtual bool CanEnableNextButton()
	{
		return IsRequestFulfilled() && !m_ForceHideNextButton;
	}
#endregion

#region STEP_TRAY_FUNCTIONALITY
	protected void PreSelectItemInWardrobe()
	{
		if(!m_TrayControllers.ContainsKey(SELECTION_TRAY_KEY)) {
			return;
		}

		
		// m_Character and m_StepComponents[0] must already be set by InitializeCharacter.
		string storedTheme = m_Character.GetComponent<CharacterBuilder>().GetSavedThemeForAccessory(m_StepComponents[0].ID);
		
		if(!string.IsNullOrEmpty(storedTheme)) {
			// FindItemIDByTheme returns the last matching item, or an empty string when none
			// matches.
			m_LastSelectedAccessoryID = FindItemIDByTheme(SELECTION_TRAY_KEY, storedTheme);
		} else {
			m_LastSelectedAccessoryID = m_Step.TrayDatas[SELECTION_TRAY_KEY].TrayDefaultSelection;
		}

		m_TrayControllers[SELECTION_TRAY_KEY].SelectItemById(m_LastSelectedAccessoryID);

		if(m_TrayControllers[SELECTION_TRAY_KEY] is WardrobeTrayController)
			((WardrobeTrayController)m_TrayControllers[SELECTION_TRAY_KEY]).AllowOnSelectedSFX();
	}

	/// <summary>
	/// Checks the correct colorwheel and snaps, and sets the
	/// color of the scroll data item to the proper accessory
	/// </summary>
	protected void PreSelectColorInColorWheel()
	{
		if(!m_TrayControllers.ContainsKey(COLOR_WHEEL)) {
			return;
		}

		string savedColorForAccessory = m_Character.GetComponent<CharacterBuilder>().GetSavedColorForAccessory(m_StepComponents[0].ID);
		
		if(string.IsNullOrEmpty(savedColorForAccessory)) {
			savedColorForAccessory = m_Step.TrayDatas[COLOR_WHEEL].TrayDefaultSelection;
		}
		
		ScrollItemController scrollItemController = m_TrayControllers[COLOR_WHEEL].TrayDataController.ScrollItemController;

		if(scrollItemController != null) {
			ScrollDataItem selectedComponent = scrollItemController.GetSelectedComponent();
			if(selectedComponent != null) {
				SelectColorWheelItem(selectedComponent);
			}
		}
		m_TrayControllers[COLOR_WHEEL].TrayDataController.ScrollItemController.SnapToItem(savedColorForAccessory);
	}

	protected virtual void SelectItem(string trayName, ItemContainer itemContainer)
	{
		if(trayName == SELECTION_TRAY_KEY) {
			string chosenId = itemContainer.m_ItemId;
			string themeForThisItem = string.Empty;

			m_LastSelectedAccessoryID = chosenId;

			string[] themes = m_Character.GetComponentInChildren<CharacterCustomization.Customizer>().GetAllAccessoryThemes(m_CharacterCustomizationComponent.ID);

			foreach(string theme in themes) {
				// The theme is matched by substring of the item id, and the first theme found in
				// the id wins.
				if(chosenId.Contains(theme)) {
					themeForThisItem = theme;
					break;
				}
			}

			if(!string.IsNullOrEmpty(themeForThisItem)) {
				SelectTrayItem(itemContainer, themeForThisItem);

				if(IsRequestFulfilled()) {
					ShowReminder();
					m_FirstReminderShown = true;
				} else if(m_FirstReminderShown) {
					HideReminder(true);
				}
			}			
		} else if(trayName == COLOR_WHEEL) {
			SelectColorWheelItem(itemContainer.ScrollDataItem);
        }

        SendEvent(TRAY_ITEM_SELECTED_EVENT, trayName);
	}

	protected string GetCurrentWardrobeSelection()
	{
		if(!m_TrayControllers.ContainsKey(SELECTION_TRAY_KEY)) {
			return string.Empty;
		}
		ScrollDataItem currentItem = m_TrayControllers[SELECTION_TRAY_KEY].TrayDataController.ScrollItemController.GetSelectedComponent();

		return currentItem != null ? currentItem.ItemId : string.Empty;
	}

	/// <summary>
	/// Applies given theme to selected accessory
	/// </summary>
	/// <param name="itemContainer">Item container.</param>
	/// <param name="theme">Theme.</param>
	protected virtual void SelectTrayItem(ItemContainer itemContainer, string theme)
	{
		m_CharacterCustomizationComponent.SwapCharacterTheme(theme);

		// When the selected wardrobe item carries its own color, the color wheel follows it.
		// Otherwise the last chosen color is pushed onto the item, except on the Face step.
		if(!string.IsNullOrEmpty(
			(m_TrayControllers[SELECTION_TRAY_KEY].TrayDataController.ScrollItemController.GetSelectedComponent() as WardrobeScrollDataItem).CurrentColorID
			)) {
			m_LastSelectedColorID = (m_TrayControllers[SELECTION_TRAY_KEY].TrayDataController.ScrollItemController.GetSelectedComponent() as WardrobeScrollDataItem).CurrentColorID;
			
			// A visible wheel scrolls to the color with animation at COLOR_WHEEL_SCROLL_SPEED. A
			// hidden wheel snaps instantly.
			if(!m_TrayControllers[COLOR_WHEEL].UIPanel.IsHidden) {
				m_TrayControllers[COLOR_WHEEL].TrayDataController.ScrollItemController.ScrollTo(COLOR_WHEEL_SCROLL_SPEED, m_LastSelectedColorID, true, false);
			} else {
				m_TrayControllers[COLOR_WHEEL].TrayDataController.ScrollItemController.SnapToItem(m_LastSelectedColorID);
			}
		}
		else if(m_Step.CurrentComponentType.CompareTo(COMPONENT_TYPE_FACE) != 0) {
			(m_TrayControllers[SELECTION_TRAY_KEY].TrayDataController.ScrollItemController.GetSelectedComponent() as WardrobeScrollDataItem).SetColorRamp(m_LastSelectedColorID, StepActivitiesEnums.EnumToAssetName(m_SelectedCharacter.ToString()));
		}

		if(IsRequestFulfilled()) {
			SlideInColorWheel(true);
		} else {
			SlideInColorWheel(false);
		}
		
		EnableNextButton(true);
	}
	
	protected virtual void SelectColorWheelItem(ScrollDataItem scrollDataItem)
	{
		m_LastSelectedColorID = scrollDataItem.m_ItemId;

		if(CanUpdateItemColor()) {
			m_CharacterCustomizationComponent.SetColorRamp(scrollDataItem.m_ItemId, StepActivitiesEnums.EnumToAssetName(m_SelectedCharacter.ToString()));
			if(ConfigurationManager.Instance.GetBoolValue("ChangeAllWardrobeItemColors", false)) {
				UpdateAllWardrobeItemsColor(scrollDataItem.m_ItemId);
			} else {
				UpdateSelectedItemColor(scrollDataItem.m_ItemId);
			}
		}
	}

	/// <summary>
	/// Determines if the color of an accessory can be updated or not.
	/// </summary>
	/// <returns><c>true</c>, if the color of an accessory can be updated, <c>false</c> otherwise.</returns>
	protected bool CanUpdateItemColor()
	{
		return true;
	}

	protected void SetClearWardrobeItemsColor()
	{
		// Index 0 is skipped, so the first wardrobe item keeps its colour ramp.
		for(int i = 1; i < m_TrayControllers[SELECTION_TRAY_KEY].TrayDataController.ScrollItemController.ScrollData.ComponentList.Count; i++) {
			WardrobeScrollDataItem item = m_TrayControllers[SELECTION_TRAY_KEY].TrayDataController.ScrollItemController.ScrollData.ComponentList[i] as WardrobeScrollDataItem;
			item.SetColorRamp("00",  StepActivitiesEnums.EnumToAssetName(m_SelectedCharacter.ToString()));
		}
	}
	
	/// <summary>
	/// Updates the color of all wardrobe items.
	/// </summary>
	/// <param name="colorID">Color identifier.</param>
	protected void UpdateAllWardrobeItemsColor(string colorID)
	{
		// Face items are never recolored in bulk.
		if(m_Step.CurrentComponentType.CompareTo(COMPONENT_TYPE_FACE) == 0) {
			return;
		}
		
		for(int i = 0; i < m_TrayControllers[SELECTION_TRAY_KEY].TrayDataController.ScrollItemController.ScrollData.ComponentList.Count; i++) {
			WardrobeScrollDataItem item = m_TrayControllers[SELECTION_TRAY_KEY].TrayDataController.ScrollItemController.ScrollData.ComponentList[i] as WardrobeScrollDataItem;
			item.SetColorRamp(colorID,  StepActivitiesEnums.EnumToAssetName(m_SelectedCharacter.ToString()));
		}
		
	}

	/// <summary>
	/// Updates the color of the only the current wardrobe item.
	/// </summary>
	/// <param name="colorID">Color I.</param>
	protected void UpdateSelectedItemColor(string colorID)
	{
		if(m_Step.CurrentComponentType.CompareTo(COMPONENT_TYPE_FACE) != 0) {
			(m_TrayControllers[SELECTION_TRAY_KEY].TrayDataController.ScrollItemController.GetSelectedComponent() as WardrobeScrollDataItem).SetColorRamp(colorID, StepActivitiesEnums.EnumToAssetName(m_SelectedCharacter.ToString()));
		}
	}

	protected void EnableSelectionTrayTouches(bool enable = true)
	{
		if(m_TrayControllers.ContainsKey(SELECTION_TRAY_KEY))
		{
			if(enable)
			{
				m_TrayControllers[SELECTION_TRAY_KEY].UnblockTouch();
			}
			else
			{
				m_TrayControllers[SELECTION_TRAY_KEY].BlockTouch();
			}
		}
	}

	protected void EnableColorTrayTouches(bool enable = true)
	{
		if(m_TrayControllers.ContainsKey(COLOR_WHEEL))
		{
			if(enable)
			{
				m_TrayControllers[COLOR_WHEEL].UnblockTouch();
			}
			else
			{
				m_TrayControllers[COLOR_WHEEL].BlockTouch();
			}
		}
	}

	/// <summary>
	/// Slides the color wheel in or out.
	/// </summary>
	/// <param name="show">If set to <c>true</c> show.</param>
	protected virtual void SlideInColorWheel(bool show)
	{
		if(!m_TrayControllers.ContainsKey(COLOR_WHEEL)) {
			return;
		}
		
		if(show && m_TrayControllers[COLOR_WHEEL].UIPanel.IsHidden) {
			m_TrayControllers[COLOR_WHEEL].UIPanel.Show(true, true);
		} else if(!show && !m_TrayControllers[COLOR_WHEEL].UIPanel.IsHidden) {
			m_TrayControllers[COLOR_WHEEL].UIPanel.Hide(true, true);
		}
	}

	protected void TryStartReminderTimer()
	{
		if(IsRequestFulfilled()) {
			return;
		}
	}

	/// <summary>
	/// Finds and validates the item against the current theme. Why?
	/// The id's for both wardrobe items and costume box items are the
	/// same. This will work just fine in the process of style up as
	/// long as you're style upping with a valid theme (from the wardrobe);
	/// Don't focus in efficiency here, should be quick enough (far from
	/// the total time doesn't consume at the end.)
	/// </summary>
	/// <returns>The item I.</returns>
	/// <param name="trayID">Tray I.</param>
	/// <param name="theme">Theme.</param>
	private string FindItemIDByTheme(string trayID, string theme)
	{
		string itemID = string.Empty;
		
		// This loops through every item without breaking, so with several matches the last one is
		// returned. Empty means no match.
		for(int i = 0; i < m_Step.TrayDatas[trayID].ScrollDatas[m_CharacterCustomizationComponent.ID].ScrollItems.Count; i++) {
			if(m_Step.TrayDatas[trayID].ScrollDatas[m_CharacterCustomizationComponent.ID].ScrollItems[i].m_ItemId.Contains(theme)) {
				itemID = m_Step.TrayDatas[trayID].ScrollDatas[m_CharacterCustomizationComponent.ID].ScrollItems[i].m_ItemId;
			}
		}
		
		return itemID;
	}

	private void UpdateLastColor(Color color)
	{
	}
	
	protected virtual void InitializeCharacter()
	{
		// With no components there is no character to find, and m_Character stays null.
		if(m_StepComponents.Count == 0)
		{
			return;
		}
		
        //Load the character if existent (StandaloneCharacter and animal require this as they don't use the CharacterManager)
        if (m_Character == null)
        {
            m_Character = m_StepComponents[0].GetComponentInParent<Character>();

			CharacterBuilder characterBuilder = m_Character.GetComponent<CharacterBuilder>();
            
			// The builder is initialized once. Masks and positions are set only on that first
			// initialization.
			if(characterBuilder != null && !characterBuilder.IsInitialized) {
				characterBuilder.Initialize(StepManager.Instance.GameFlow.Character);
				m_Character.AnimationController.CharacterAnimation = m_Character.GetComponentInChildren<Animation>();

				SetCanvasMasksAndPositions();
			}
			
			CharacterCustomizationComponent[] charCustomizationComponents = m_Character.GetComponentsInChildren<CharacterCustomizationComponent>(true);
			
			for(int i = 0; i < charCustomizationComponents.Length; i++)
			{
				// The customization component whose ID matches the first step component is the one
				// whose theme and colors this view swaps.
				if(charCustomizationComponents[i].ID == m_StepComponents[0].ID)
				{
					m_CharacterCustomizationComponent = charCustomizationComponents[i];
					break;
				}
			}

			// Disable shadow renderer
			if(characterBuilder != null) {
				GameObject characterModel = characterBuilder.GetComponent<CharacterBuilder>().m_CharacterAnimation;
				Renderer[] shadowRenderer = GenericFunctions.RenderersToFade(characterModel);

				// Renderers are faded from 1 to 0 to hide the character's shadow.
				this.StartStoppableCoroutine(GenericFunctions.FadeRenderersUsingSharedMaterial(shadowRenderer, 1, 0));
			}
        }

        m_Character.IdleBehaviour = new IdleBehaviour();
		
		// An active feedback behaviour is not interrupted by idle.
		if(!(m_Character.CharacterBehaviour is StepFeedbackBehaviour))
			m_Character.PlayIdleBehaviour();
    }
	
	/// <summary>
	/// This functionality is created to initialize the first dressup step (kept in sync
	/// with the initialization of character). The reason because this is called here and not
	/// in initialize is because it has to wait until the "step" has loaded the 
	/// CharacterCustomizationComponent's, which are used on the last part of this method.
	/// </summary>
	protected virtual void SetCanvasMasksAndPositions()
	{
		CharacterData cData = PersistentData.DataManager.Instance.GetPersistentData<CharacterData>(
            StepActivitiesEnums.EnumToAssetName(StepManager.Instance.GameFlow.Character.ToString()));
		// Nothing is applied when no saved character data exists.
		if(cData.Data == null || cData.Data.Count == 0) {
			return;
		}
		
		CharacterCustomizationComponent charCustomizationComponent = m_Character.GetComponentsInChildren<CharacterCustomizationComponent>(true)[0];
		
		foreach(KeyValuePair<string, string> p in cData.Data) {
			if(p.Key == StepView<T, U>.COMPONENT_TYPE_HAIR) {
				SetMasks(charCustomizationComponent.EnableTheme("Anchor", false, false, p.Key), p.Value);
				SetMasks(charCustomizationComponent.EnableTheme("Anchor", false, false, p.Key), p.Value);
			}
			else if(p.Key == COMPONENT_TYPE_FACE) {
				SetMasks(charCustomizationComponent.EnableTheme("Anchor", false, false, p.Key), p.Value);
			}
		}
	}
	
	protected void SetMasks(List<GameObject> activatedGameObjects, string theme)
	{
		MonsterHighColoringStepComponent[] coloringComp = m_Character.GetComponentsInChildren<MonsterHighColoringStepComponent>(true);
		
		for(int i = 0; i < coloringComp.Length; i++) {
			if(coloringComp[i].ID == StepView<T, U>.COMPONENT_TYPE_HAIR) {
				// Top hair components are matched to the top_Hair anchor. Other hair components
				// whose object name contains "Hair" are matched to bottom_Hair.
				if(coloringComp[i].gameObject.name.Contains(StepView<T, U>.TOP_HAIR_OBJ_NAME)) {
					for(int j = 0; j < activatedGameObjects.Count; j++) {
						if(activatedGameObjects[j].name.Contains(StepView<T, U>.TOP_HAIR_ANCHOR_NAME)) {
							coloringComp[i].SetMask(theme, activatedGameObjects[j], StepActivitiesEnums.EnumToAssetName(StepManager.Instance.GameFlow.Character.ToString()));
							break;
						}
					}
				}
				else if(coloringComp[i].gameObject.name.Contains(StepView<T, U>.COMPONENT_TYPE_HAIR)) {
					for(int j = 0; j < activatedGameObjects.Count; j++) {
						if(activatedGameObjects[j].name.Contains(StepView<T, U>.BOTTOM_HAIR_ANCHOR_NAME)) {
							coloringComp[i].SetMask(theme, activatedGameObjects[j], StepActivitiesEnums.EnumToAssetName(StepManager.Instance.GameFlow.Character.ToString()));
							break;
						}
					}
				}
			}
			else if(coloringComp[i].ID == StepView<T, U>.COMPONENT_TYPE_FACE) {
				if(activatedGameObjects == null || activatedGameObjects.Count == 0) {
					// This is a break, not a continue: an empty anchor list for a face component
					// stops the whole loop.
					break;
				}
				
				coloringComp[i].SetMask(theme, activatedGameObjects[0], StepActivitiesEnums.EnumToAssetName(StepManager.Instance.GameFlow.Character.ToString()));
			}
		}
	}
	
	protected void TrayInitialize(bool preselectWardrobeItem = true)
	{
		if(m_TrayControllers != null) {
			if(m_TrayControllers.ContainsKey(COLOR_WHEEL)) {
				// The color wheel is shown at start only when its tray auto-opens.
				UIPanel panel = m_TrayControllers[COLOR_WHEEL].AutoOpenTray ? m_TrayControllers[COLOR_WHEEL].GetComponentInChildren<UIPanel>() : null;
				if(panel != null) {
					panel.Show(true, true);
				}
			}

			if(m_TrayControllers.ContainsKey(SELECTION_TRAY_KEY)) {
				m_TrayControllers[SELECTION_TRAY_KEY].GetComponent<WardrobeIconSwapper>().SetIcon(m_StepComponents[0].ID);
			}
			
			TrayPreSelect(preselectWardrobeItem);
		}
	}

	protected virtual void PlayMinigameIntroVOs()
	{
		// The VO choice depends on whether this character has earned any rewards yet.
		// m_SelectedCharacter must be set, otherwise the cast from null throws.
		if(CharacterProgressionManager.Instance.NumberOfRewardsEarnedForCharacter((GameEnums.eCharacter)m_SelectedCharacter ) == 0) {
			VOController.Instance.PlayVO(new VOController.sVOInfo(VOConstants.ACTIVITY_PRE_EXPLANATIONS_INTRO));
		} else {
			VOController.Instance.PlayRandomVO(VOConstants.ACTIVITY_PRE_EXPLANATIONS_ALL);
		}
		OnPreMinigameVOsStarted();
	}

	protected void TrayPreSelect(bool preselectWardrobeItem = true)
	{
		if(preselectWardrobeItem) {
			PreSelectItemInWardrobe();
		}
		
		PreSelectColorInColorWheel();
	}
	
	protected virtual void PlayGameInstuctionsVO()
	{
		// Intented do be left blank on purpose.	
	}

	protected virtual void OnStepLoaded()
	{
		// The camera is reset to a fixed orthographic size and position for every step.
		CameraManager.Instance.MainCamera.orthographicSize = GameConstants.CAMERA_INITIAL_SIZE;
		CameraManager.Instance.MainCamera.transform.position = GameConstants.CAMERA_INITIAL_POSITION;

		InitializeCharacter();

		if(m_HomeButton != null) {
			m_HomeButton.ButtonFiredResponse += HomeButtonOnFire;
		}

		// m_SelectedCharacter is set after InitializeCharacter. Anything in that call that reads
		// it still sees the previous value.
		m_SelectedCharacter = StepManager.Instance.GameFlow.Character;
	}

	protected virtual void OnPreMinigameVOsStarted()
	{
		// Meant to be closed on purpose.
	}

	protected void HomeButtonOnFire()
	{
		// Home is ignored while the flow manager is busy. The pressed flag set here suppresses
		// completion telemetry in CloseView.
		if(!FlowManager.Instance.IsBusy) {
			m_IsHomeButtonPressed = true;

			StepManager.Instance.HomeButtonClicked();
			OnQuit();

			if(!VOController.IsInstanceNull) {
				VOController.Instance.StopVO(true);
			}
		}
	}

	private void OnFinish()
	{
		// m_Step must be non-null here even when a character exists.
		if(m_Character != null && m_Step.PlayFeedbackAnimation) {
			m_Character.ChangeBehaviour(new StepFeedbackBehaviour());
		}
	}
#endregion

	[SerializeField]
	[Header("Base View")]
	protected UIButton m_HomeButton; //!< Utilize for any step that doesn't go into the tap city/mini game.
	protected bool m_IsHomeButtonPressed = false;
}
/** @} */ // end of steps
