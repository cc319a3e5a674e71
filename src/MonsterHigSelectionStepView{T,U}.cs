/*
 * Runs one wardrobe selection step of the dress-up flow, joining a reminder controller and a
 * dressup tutorial controller to the step view base class. On load it shows the color wheel panel,
 * sets the wardrobe icon from the first step component, gathers pulse hints and picks a tutorial
 * start stage from the step's component type. On opening it enables tray touches, runs a one-shot
 * open delegate and shows the first reminder, which is handed StartTutorial as its callback.
 * Tutorial notifications for selection stages either advance the tray or pulse the wardrobe hints,
 * and finishing the step force-ends the current tutorial stage.
 */
using System;

using ChartboostSDK;

using UnityEngine;


using CharacterCustomization;

/// <summary>
/// Generic over the step and component types, so the same selection behaviour serves any
/// SelectionStep paired with any CharacterCustomizationComponent.
/// </summary>
public class MonsterHigSelectionStepView<T, U> : StepView<T, U> where T : SelectionStep where U : CharacterCustomizationComponent
{
    [Header("Reminder")]
    [SerializeField] private ReminderController m_ReminderController;

    [SerializeField] [Header("Tutorial")]
    private DressupTutorialController   m_TutorialController;

    //DressupTutorial
    private DressupTutorialController.eTutorialStage?       m_TutorialStartStage;
    /// <summary>
    /// Handed to the tutorial controller on initialization, and also called directly by
    /// StartTutorial when the tutorial is already completed or has no start stage.
    /// </summary>
    private DressupTutorialController.OnTutorialCompletedDelegated
                                        m_OnTutorialCompletedDelegate;
    /// <summary>
    /// Filled in OnStepLoaded and null before it, which ToggleWardrobeHint checks.
    /// </summary>
    private PulseHint[]                 m_WardrobeHints;

    #region Monobehaviour functions
    protected override void Awake()
    {
        base.Awake();

        // Registration here is paired with UnregisterObserver in OnDestroy, so the view only
        // receives tutorial notifications while it exists.
        if (m_TutorialController != null)
        {
            //Subscribe to Notification from TutorialController
            m_TutorialController.RegisterObserver(this);
        }
    }

    protected override void Update()
    {
        // Escape acts as the back key and leaves through the home button, but is ignored while any
        // Chartboost view is on screen.
        if (Input.GetKeyUp(KeyCode.Escape) && !Chartboost.isAnyViewVisible())
        {
            HomeButtonOnFire();
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (m_TutorialController != null)
        {
            //Unsubscribed from Notification
            m_TutorialController.UnregisterObserver(this);
        }
    }
    #endregion Monobehaviour functions

    #region MonobehaviourExtensionDelegates
    public override void OnNotify(ISubject subject, object args)
    {
        base.OnNotify(subject, args);

        if( subject is DressupTutorialController)
        {
            if( args is DressupTutorialController.eTutorialStage)
            {
                // Stages are matched by the text of their enum name, so every stage whose name
                // contains "SELECT" takes this path.
                var checkStage  = args.ToString();
                if( checkStage.Contains("SELECT"))
                {
                    // When the current wardrobe choice already meets the request, the tray
                    // selection event is sent at once; otherwise the wardrobe hints start pulsing.
                    if (IsRequestFulfilled())
                    {
                        SendEvent(TRAY_ITEM_SELECTED_EVENT, "ItemSelection");
                    }
                    else
                    {
                        ToggleWardrobeHint();
                    }
                }
            }
        }
    }

    public override void OnItemTouchTap(string trayName, ItemContainer itemContainer)
    {
        base.OnItemTouchTap(trayName, itemContainer);

        SelectItem(trayName, itemContainer);
    }

    protected override void SelectTrayItem(ItemContainer itemContainer, string theme)
    {
        base.SelectTrayItem(itemContainer, theme);
        // Any pulsing wardrobe hints stop as soon as an item is picked.
        ToggleWardrobeHint(false);
    }

    public override void OnTrayItemSelected( string trayName, ScrollDataItem dataItem )
    {
        base.OnTrayItemSelected(trayName, dataItem);

        // The tray item is mapped to its enclosing ItemContainer, so a tap and a tray selection
        // both reach SelectItem in the same form.
        SelectItem(trayName, dataItem.GetComponentInParent<ItemContainer>());
    }
    #endregion

    protected override void OnStepLoaded()
    {
        base.OnStepLoaded();

        SetClearWardrobeItemsColor();

        // Make sure color tray is on.
        var colorWheel = m_TrayControllers[COLOR_WHEEL].GetComponentInChildren<UIPanel>();
        if (colorWheel != null)
        {
            colorWheel.Show(true, true);
        }

        // Update Wardrobe icon
        m_TrayControllers["ItemSelection"].GetComponent<WardrobeIconSwapper>().SetIcon(m_StepComponents[0].ID);
        // Passing true also collects hints on inactive children.
        m_WardrobeHints = m_TrayControllers["ItemSelection"].GetComponentsInChildren<PulseHint>(true);

        m_ReminderController.Initialize();

        InitializeDressupTutorial();
    }

    protected override void OnViewOpened()
    {
        base.OnViewOpened();

        EnableSelectionTrayTouches();
        EnableColorTrayTouches();

        // The delegate is cleared after running, so it fires once per assignment.
        if( m_OnViewOpenDelegate != null)
        {
            m_OnViewOpenDelegate();
            m_OnViewOpenDelegate    = null;
        }

        SlideInColorWheel(IsRequestFulfilled());

        ShowFirstReminder();
    }

    protected override void OnStepFinish()
    {
        if (m_HomeButton != null)
        {
            // The home button's collider is switched off so it cannot be tapped while the step is
            // finishing.
            var collider    = m_HomeButton.GetComponent<BoxCollider>();
            if (collider != null)
            {
                collider.enabled    = false;
            }
        }

        m_NextButton.FadeOut();

        //Make sure tutorial is ended!
        DressupTutorialController.ForceEndTutorialStage();
        
        // The accessories step ("Acc") ends the whole tutorial, not just its current stage.
        if (m_Step.CurrentComponentType.CompareTo("Acc") == 0)
        {
            //End tutorial after Accessories step
            DressupTutorialController.EndTutorial();
        }

        // In free play after accessories, base.OnStepFinish is passed as the callback of the flash
        // fade, so the step only finishes after the fade; in every other case it finishes at once.
        if (StepManager.Instance.GameFlow.IsInFreePlayMode && m_Step.CurrentComponentType.CompareTo("Acc") == 0 )
        {
            // show flash fadeout between last step and photoshoot
            PhotoshootPayoffManager.Instance.FadeFlashIn(base.OnStepFinish, false);
        }
        else
        {
            base.OnStepFinish();
        }
    }

    protected override void OnQuit()
    {
        base.OnQuit();
        DressupTutorialController.ForceEndTutorialStage();
    }

    protected override void InitializeDressupTutorial()
    {
        // Component types other than these four leave m_TutorialStartStage at its earlier value,
        // which is null on first use.
        m_ForceHideNextButton   = false;
        if (m_Step.CurrentComponentType.CompareTo(COMPONENT_TYPE_SHIRT) == 0)
        {
            m_TutorialStartStage    = DressupTutorialController.eTutorialStage.INIT_SHIRT;
        }
        else if (m_Step.CurrentComponentType.CompareTo(COMPONENT_TYPE_SKIRT) == 0)
        {
            m_TutorialStartStage    = DressupTutorialController.eTutorialStage.INIT_SKIRT;
        }
        else if( m_Step.CurrentComponentType.CompareTo(COMPONENT_TYPE_SHOES) == 0)
        {
            m_TutorialStartStage    = DressupTutorialController.eTutorialStage.INIT_SHOES;
        }
        else if( m_Step.CurrentComponentType.CompareTo("Acc") == 0)
        {
            m_TutorialStartStage    = DressupTutorialController.eTutorialStage.INIT_ACC;
        }

        TrayInitialize();

        // Every step reports stage completion, except accessories, which reports completion of the
        // whole tutorial.
        m_OnTutorialCompletedDelegate   = OnTutorialStageFinished;
        if (m_Step.CurrentComponentType.CompareTo("Acc") == 0)
        {
            //End tutorial after Accessories step
            m_OnTutorialCompletedDelegate   = OnTutorialCompleted;
        }

        //Initialize Tutorial
        if( !DressupTutorialController.TutorialCompleted)
        {
            // The controller is initialized only while the tutorial is unfinished and a start
            // stage was chosen.
            if( m_TutorialStartStage != null)
            {
                m_TutorialController.Initialize( m_TutorialStartStage.Value, m_OnTutorialCompletedDelegate);
            }
        }
    }

    #region Reminder
    protected override void ShowFirstReminder()
    {
        base.ShowFirstReminder();

        // Reminders run only outside free play; StartTutorial is handed to the reminder controller
        // as its callback.
        if( !StepManager.Instance.GameFlow.IsInFreePlayMode)
        {
        m_ReminderController.ShowReminder(StartTutorial);
        }
    }

    protected override void ShowReminder()
    {
        base.ShowReminder();

        if( !StepManager.Instance.GameFlow.IsInFreePlayMode)
        {
        m_ReminderController.ShowReminder(TryStartReminderTimer, IsRequestFulfilled());
    }
    }

    protected override void HideReminder(bool triggerOffCheckmark = true)
    {
        base.HideReminder( triggerOffCheckmark);

        if( !StepManager.Instance.GameFlow.IsInFreePlayMode)
        {
        m_ReminderController.HideReminder(triggerOffCheckmark);
    }
    }

    protected override void StartTutorial()
    {
        base.StartTutorial();

        // If the tutorial is finished or this step has no stage, the completion delegate is called
        // directly, so the step flow continues without a tutorial.
        if ( !DressupTutorialController.TutorialCompleted && m_TutorialStartStage != null )
        {
            m_TutorialController.StartTutorial();
        }
        else if (m_OnTutorialCompletedDelegate != null)
        {
            m_OnTutorialCompletedDelegate();
        }
    }

    protected override bool IsRequestFulfilled()
    {
        // In free play any choice counts as fulfilled.
        if (StepManager.Instance.GameFlow.IsInFreePlayMode)
            return true;

        string curRequestType = string.Empty;
        string currentWardrobeSelection = GetCurrentWardrobeSelection();

        bool fulfilled = false;

        // An empty selection is never fulfilled; with a selection, a pending request must match it
        // exactly, and no request means fulfilled. For example, request "Boots" against selection
        // "Heels" gives false.
        if (!string.IsNullOrEmpty(currentWardrobeSelection))
        {
            // CompareTo compares by the current culture's rules, so the match is case
            // sensitive.
            fulfilled = m_ReminderController.HasRequest(ref curRequestType) ? curRequestType.CompareTo(currentWardrobeSelection) == 0 : true;
        }

        return fulfilled;
    }

    protected override void EnableNextButton(bool enable = true)
    {
        // The request is ANDed with CanEnableNextButton, so callers can hide the button but never
        // force it on; EnableNextButton(true) while CanEnableNextButton is false hides it.
        enable &= CanEnableNextButton();
        base.EnableNextButton(enable);
        if (enable)
        {
            m_NextButton.Show();
        }
        else
        {
            m_NextButton.Hide();
        }
    }

    private void ToggleWardrobeHint(bool startHint = true)
    {
        // Hints are gathered in OnStepLoaded, so before that this call does nothing.
        if (m_WardrobeHints == null)
        {
            return;
        }

        if (startHint)
        {
            foreach (PulseHint hint in m_WardrobeHints)
            {
                hint.StartPulsing();
            }
        }
        else
        {
            foreach (PulseHint hint in m_WardrobeHints)
            {
                hint.StopPulsing();
            }
        }
    }
    #endregion Reminder
}
