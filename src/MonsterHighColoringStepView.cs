/*
 * Runs a coloring step, either face paint or hair, on top of ColoringStepView: choosing a wardrobe
 * theme sets the paint mask of each matching step component from the character's anchors, and then
 * the player paints with a brush and a color wheel. Reminder and dressup tutorial controllers are
 * tied in; for the face step with the tutorial unfinished, trays, brush and wheel stay disabled or
 * hidden until tutorial notifications turn them back on. The tool anchor is moved on and off
 * screen by a fixed horizontal offset, and the view tracks the colors used and whether anything
 * was drawn. On closing, unless through the home button, it reports colors and style to telemetry.
 * Opening the face step swaps the animated character for a static image, and the hair step swaps
 * back.
 */
using System.Collections.Generic;
using System;

using ChartboostSDK;

using UnityEngine;

using CharacterCustomization;
using TelraTia.Extensions;


/// <summary>
/// A closed, non-generic subclass, since Unity cannot attach an open generic MonoBehaviour as a
/// component.
/// </summary>
public class MonsterHighColoringStepView : MonsterHighColoringStepView<ColoringStep, MonsterHighColoringStepComponent> { }

public class MonsterHighColoringStepView<T, U> : ColoringStepView<T, U> where T : ColoringStep where U : MonsterHighColoringStepComponent
{
    /// <summary>
    /// Subtracted from the anchor's x to park the brush off screen; an anchor at x 100 moves to x
    /// -668.
    /// </summary>
    private const float BRUSH_OFFSCREEN_OFFSET  = 768f;

    public Vector3 m_StaticImageOffset;

    /// <summary>
    /// Sent on every touch move over the canvas while painting.
    /// </summary>
    public const string IS_COLORING_EVENT = "IS_COLORING_EVENT";

    [Header("Reminder")]
    [SerializeField] private ReminderController m_ReminderController;

    [SerializeField] [Header("Tutorial")]
    private DressupTutorialController   m_TutorialController;

    //DressupTutorial
    private DressupTutorialController.eTutorialStage?       m_TutorialStartStage;

    private PulseHint                   m_ColorWheelHint;
    /// <summary>
    /// Distinct color IDs used since the view opened; cleared in OnViewOpened and sent to telemetry
    /// in CloseView.
    /// </summary>
    private List<string>                m_UsedColours       = new List<string>();
    /// <summary>
    /// Stays empty until a theme is picked in SetCanvas; CloseView sends no telemetry while it is
    /// empty.
    /// </summary>
    private string                      m_SelectedTheme     = string.Empty;

    //custom vo tags
    private const string FACE_CUSTOM_VO_TAG                 = "customFacePaint";

    //Fade In
    private GameObject                  m_CharacterObject;
    private GameObject                  m_StaticImageObject;
    /// <summary>
    /// Looked up lazily from the coloring tool on the first ToggleBrushHint call.
    /// </summary>
    private PulseHint                   m_BrushHint;

    //Moving Color Wheel
    private Vector3                     m_ToolAnchorOnScreenPosition;

    /// <summary>
    /// Set by any canvas touch; for the face step, CloseView deactivates the first component if it
    /// is still false.
    /// </summary>
    private bool                        m_IsSomethingDrawn;
    /// <summary>
    /// True while a finger is on the canvas; it keeps ReturnToolToAnchor from sending the tool home
    /// mid-stroke.
    /// </summary>
    private bool                        m_IsTouching;

    #region Monobehaviour functions
    protected override void Awake()
    {
        base.Awake();

        if (m_TutorialController != null)
        {
            //Subscribe to Notification from TutorialController
            m_TutorialController.RegisterObserver(this);
        }

        // The on-screen anchor position is captured once, before any shift, and every later on- or
        // off-screen placement is computed from it.
        m_ToolAnchorOnScreenPosition    = m_ColoringToolAnchor.position;
    }

    protected override void Update()
    {
        base.Update();

        if( Input.GetKeyUp(KeyCode.Escape) && !Chartboost.isAnyViewVisible() )
        {
            HomeButtonOnFire();
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Drops the handler that ShowBrushAndColorWheel adds, checking each link first because the
        // trays may not exist.
        if( m_TrayControllers != null && m_TrayControllers[COLOR_WHEEL] != null && m_TrayControllers[COLOR_WHEEL].UIPanel != null )
        {
            m_TrayControllers[COLOR_WHEEL].UIPanel.PanelAnimationComplete   -= OnColorWheelShown;
        }

        if (m_TutorialController != null)
        {
            //Unsubscribed from Notification
            m_TutorialController.UnregisterObserver(this);
        }
    }
    #endregion Monobehaviour functions

    #region MonobehaviourExtensionDelegates
    public override void OnItemTouchTap(string trayName, ItemContainer itemContainer)
    {
        base.OnItemTouchTap(trayName, itemContainer);

        SelectItem(trayName, itemContainer);
    }

    public override void OnTrayItemSelected(string trayName, ScrollDataItem dataItem)
    {
        base.OnTrayItemSelected(trayName, dataItem);

        SelectItem(trayName, dataItem.GetComponentInParent<ItemContainer>());
    }

    public override void OnNotify(ISubject subject, object args)
    {
        base.OnNotify(subject, args);

        if (subject is DressupTutorialController)
        {
            if (args is DressupTutorialController.eTutorialStage)
            {
                var checkStage = args.ToString();
                if (checkStage.Contains("SELECT"))
                {
                    // Selection stages re-enable the touches that OnViewOpened held back for an
                    // unfinished face tutorial.
                    EnableSelectionTrayTouches();
                    EnableColorTrayTouches();

                    // Stages whose name contains "MAKEUP" always pulse the wardrobe hints instead
                    // of advancing, even when the request is already met.
                    if (IsRequestFulfilled() && !checkStage.Contains("MAKEUP"))
                        SendEvent(TRAY_ITEM_SELECTED_EVENT, "ItemSelection");
                    else
                        ToggleWardrobeHint();
                }
                else if (checkStage.Contains("COLOR"))
                {
                    // Color stages bring back the brush and wheel that HideBrushAndColorWheel
                    // moved off screen.
                    ShowBrushAndColorWheel(true);
                }
            }
        }
    }
    #endregion

    protected override void OnStepLoaded()
    {
        base.OnStepLoaded();

        // For the face step, the customizer enables accessory "01" on "Face" before the step
        // opens.
        if (m_StepComponents[0].ID == "Face")
        {
            var customizer = m_Character.GetComponentInChildren<Customizer>();
            customizer.SetAccessory("01", "Face", true);
        }

        // May be null; ToggleColorWheelHint checks for that.
        m_ColorWheelHint    = m_TrayControllers[COLOR_WHEEL].GetComponentInChildren<PulseHint>();

        m_ReminderController.Initialize();

        InitializeDressupTutorial();
    }

    protected override void InitializeCharacter()
    {
        base.InitializeCharacter();

        m_StaticImageObject = m_Character.GetComponent<CharacterBuilder>().m_StaticImage;
        m_CharacterObject = m_Character.GetComponent<CharacterBuilder>().m_CharacterAnimation;
    }

    protected override void OnViewOpened()
    {
        base.OnViewOpened();

        //Used for Sentis tracking
        m_UsedColours.Clear();

        var idleBehaviour                           = new MakeupIdleBehaviour();
        idleBehaviour.Character                     = m_Character;
        idleBehaviour.FindIdleBehaviour();
        m_Character.ChangeBehaviour(idleBehaviour);

        foreach (var coloringComponent in m_StepComponents)
        {
            if (coloringComponent is MonsterHighColoringStepComponent)
            {
                // The first component's ID decides the mask mode for every component: true for the
                // face, false otherwise.
                if (m_StepComponents[0].ID == "Face")
                {
                    coloringComponent.SetMaskTextures(true);
                }
                else
                {
                    coloringComponent.SetMaskTextures(false);
                }
            }
        }

        AudioManager.Instance.PlayDressupMusic(StepManager.Instance.GameFlow.Character);

        // On the face step, touches stay off until the tutorial is completed; the tutorial's
        // selection stages turn them on in OnNotify.
        EnableSelectionTrayTouches(m_Step.CurrentComponentType.CompareTo("Face") == 0 ? DressupTutorialController.TutorialCompleted : true);
        EnableColorTrayTouches(m_Step.CurrentComponentType.CompareTo("Face") == 0 ? DressupTutorialController.TutorialCompleted : true);

        if( m_OnViewOpenDelegate != null)
        {
            m_OnViewOpenDelegate();
            m_OnViewOpenDelegate    = null;
        }

        // For the face step this returns at once, leaving the wheel as the tutorial setup left it.
        SlideInColorWheel(IsRequestFulfilled());
        if( !IsRequestFulfilled() )
        {
            EnableNextButton(false);
        }

        ShowFirstReminder();

        // Selecting the tray's default color on open means m_CurrentColorSelected is set before
        // the first stroke records it.
        SelectColorWheelItem(m_TrayControllers[COLOR_WHEEL].ScrollData.GetScrollDataItemItemByItemId(m_Step.TrayDatas[COLOR_WHEEL].TrayDefaultSelection));

        if (m_StepComponents[0].ID.Equals("Face"))
        {
            m_StaticImageObject.SetActive(true);
            var renderers = m_CharacterObject.GetComponentsInChildren<Renderer>();
            // The animated character's renderers fade to alpha 0 over 0.5 s, leaving the static
            // image visible for face painting.
            StartCoroutine(GenericFunctions.FadeRenderersUsingSharedMaterial(renderers, 0f, 0.5f));
        }
    }

    protected override void OnStepFinish()
    {
        if (m_HomeButton != null)
        {
            var collider    = m_HomeButton.GetComponent<BoxCollider>();
            if (collider != null)
            {
                collider.enabled    = false;
            }
        }

        // The hair hints are turned off before the base finish runs.
        if (m_StepComponents[0].ID == COMPONENT_TYPE_HAIR)
        {
            DisableHairHint();
        }

        // The tutorial stage is force-ended before the next button fades and the base finish runs.
        DressupTutorialController.ForceEndTutorialStage();

        m_NextButton.FadeOut();
        base.OnStepFinish();
    }

    public override void CloseView(Dictionary<string, object> parameters)
    {
        base.CloseView(parameters);

        // Telemetry is skipped when the home button closed the view or when no theme was chosen.
        if(!m_IsHomeButtonPressed && !string.IsNullOrEmpty(m_SelectedTheme))
        {
            if (m_StepComponents[0].ID.Equals("Face"))
            {
                Telemetry.EyesComplete_Colours(m_UsedColours.ToArray());
                Telemetry.EyesComplete_Style(m_SelectedTheme);

                foreach (var coloringComponent in m_StepComponents)
                {
                    if (coloringComponent is MonsterHighColoringStepComponent)
                    {
                        coloringComponent.ReParentObject();
                        coloringComponent.DisableHint();
                    }
                }

                // If nothing was drawn, the first face component is hidden.
                if(!m_IsSomethingDrawn)
                {
                    m_StepComponents[0].gameObject.SetActive(false);
                }
            }
            else if (m_StepComponents[0].ID.Equals(COMPONENT_TYPE_HAIR))
            {
                Telemetry.HairComplete_Colours(m_UsedColours.ToArray());
                Telemetry.HairComplete_Style(m_SelectedTheme);
            }
        }
    }

    protected override void OnQuit()
    {
        base.OnQuit();

        //Make sure tutorial is ended!
        DressupTutorialController.ForceEndTutorialStage();
    }

    protected override void OnCanvasTouchBegan(ColoringCanvas coloringCanvas)
    {
        ToggleBrushHint(false);
        m_IsTouching    = true;

        // Each color is recorded once; painting red, blue, then red again leaves [red, blue].
        if (!m_UsedColours.Contains(m_CurrentColorSelected))
        {
            m_UsedColours.Add(m_CurrentColorSelected);
        }
        m_IsSomethingDrawn = true;

        base.OnCanvasTouchBegan(coloringCanvas);
    }

    protected override void OnCanvasTouchMoved(ColoringCanvas coloringCanvas)
    {
        ToggleBrushHint(false);
        m_IsTouching    = true;
        base.OnCanvasTouchMoved(coloringCanvas);

        SendEvent(IS_COLORING_EVENT, null);
    }

    protected override void OnCanvasTouchEnded(ColoringCanvas coloringCanvas)
    {
        base.OnCanvasTouchEnded(coloringCanvas);
        m_IsTouching            = false;

        // Lifting the finger clears the forced hide and asks for the next button, which
        // CanEnableNextButton can still veto.
        m_ForceHideNextButton   = false;
        EnableNextButton();
    }

    protected override void SelectColorWheelItem(ScrollDataItem scrollDataItem)
    {
        // Every component receives the new pastille before the tool's properties are updated.
        m_StepComponents.ForEach((stepComponent) => 
   		{
			stepComponent.OnPastilleChanged(scrollDataItem as ColoringStepScrollDataItem);
   		});

        UpdateToolProperties(scrollDataItem as ColoringStepScrollDataItem);
        m_TrayControllers[COLOR_WHEEL].HighlightItem(scrollDataItem.m_ItemId);
        // Stored so that OnCanvasTouchBegan can log it as a used color.
        m_CurrentColorSelected  = scrollDataItem.m_ItemId;
        SendEvent(COLOR_SELECTED_EVENT);

        if( m_ColorWheelHint != null)
        {
            m_ColorWheelHint.StopPulsing();
        }
    }

    protected override void SelectTrayItem(ItemContainer itemContainer, string theme)
    {
        ToggleWardrobeHint(false);
        base.SelectTrayItem(itemContainer, theme);
        // The mask is set only after the base selection has applied the theme.
        SetCanvas(theme);
    }

    protected override void InitializeDressupTutorial()
    {
        m_ForceHideNextButton   = false;
        if (m_Step.CurrentComponentType.CompareTo("Face") == 0)
        {
            m_TutorialStartStage    = DressupTutorialController.eTutorialStage.INIT_MAKEUP;

            //Check for Tutorial
            if (!DressupTutorialController.TutorialCompleted)
            {
                // While the face tutorial is unfinished, the next button is forced hidden, the
                // trays start with false, and the brush and wheel are hidden until a color stage.
                m_ForceHideNextButton = true;
                TrayInitialize(false);
                HideBrushAndColorWheel();

                //Add FacePaint VO
                if(m_Step.CustomVOs.ContainsKey(FACE_CUSTOM_VO_TAG))
                    m_TutorialController.AddCustomFacePaintVO(m_Step.CustomVOs[FACE_CUSTOM_VO_TAG][0].m_VOPath);
            }
            else
            {
                TrayInitialize();
                VOController.Instance.PlayVO(new VOController.sVOInfo("DRESS_UP_INTRODUCTION"));
            }
        }
        else if (m_Step.CurrentComponentType.CompareTo(COMPONENT_TYPE_HAIR) == 0)
        {
            TrayInitialize();

            var renderers = GenericFunctions.RenderersToFade(m_CharacterObject);
            // For hair, the animated character is set back to full alpha at once (alpha 1 over 0 s)
            // and the static image is switched off, which undoes the face setup.
            this.StartStoppableCoroutine(GenericFunctions.FadeRenderersUsingSharedMaterial(renderers, 1f, 0f), true);
            m_StaticImageObject.SetActive(false);

            m_TutorialStartStage    = DressupTutorialController.eTutorialStage.INIT_HAIR;
        }

        //Initialize Tutorial
        if (!DressupTutorialController.TutorialCompleted)
        {
            if (m_TutorialStartStage != null)
            {
                // Coloring steps always report stage completion here; none of them ends the whole
                // tutorial.
                m_TutorialController.Initialize(m_TutorialStartStage.Value, OnTutorialStageFinished);
            }
        }
    }

    #region Reminder
    protected override void ShowFirstReminder()
    {
        base.ShowFirstReminder();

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

    protected override void HideReminder( bool triggerOffCheckmark = true)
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

        if (!DressupTutorialController.TutorialCompleted && m_TutorialStartStage != null)
        {
            m_TutorialController.StartTutorial();
        }
        else
        {
            // With the tutorial finished or no stage set, the stage-finished handler runs directly
            // so the flow keeps moving.
            OnTutorialStageFinished();
        }
    }

    protected override void SlideInColorWheel(bool show)
    {
        if(m_Step.CurrentComponentType.CompareTo("Face") == 0)
            return;

        // The handler added by ShowBrushAndColorWheel is dropped first, so slides started here do
        // not toggle the wheel hint.
        m_TrayControllers[COLOR_WHEEL].UIPanel.PanelAnimationComplete   -= OnColorWheelShown;

        base.SlideInColorWheel(show);

        if( show)
        {
        // Shown: the anchor goes back to its captured on-screen spot and the canvas is activated.
        m_ColoringToolAnchor.position   = new Vector3(m_ToolAnchorOnScreenPosition.x, m_ToolAnchorOnScreenPosition.y, m_ToolAnchorOnScreenPosition.z);
            ActivateCanvas();
        }
        else
        {
            DisableCanvas();
        // Hidden: the canvas is disabled and the anchor is parked BRUSH_OFFSCREEN_OFFSET to the
        // left.
        m_ColoringToolAnchor.position   = new Vector3(m_ToolAnchorOnScreenPosition.x - BRUSH_OFFSCREEN_OFFSET, m_ToolAnchorOnScreenPosition.y, m_ToolAnchorOnScreenPosition.z);
        }
       
        // The tool then travels to wherever the anchor now is.
        ReturnToolToAnchor();
    }

    protected override bool IsRequestFulfilled()
    {
        if (StepManager.Instance.GameFlow.IsInFreePlayMode)
            return true;

        string curRequestType = string.Empty;
        string currentWardrobeSelection = GetCurrentWardrobeSelection();

        bool fulfilled = false;

        if (!string.IsNullOrEmpty(currentWardrobeSelection))
        {
            fulfilled = m_ReminderController.HasRequest(ref curRequestType) ? curRequestType.CompareTo(currentWardrobeSelection) == 0 : true;
        }

        return fulfilled;
    }

    protected override void EnableNextButton(bool enable = true)
    {
        // ANDed with CanEnableNextButton, so callers can hide the button but never force it on.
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

    private void DisableHairHint()
    {
        // The anchors come back from EnableTheme; with an empty list the loop does not run.
        var anchors = m_CharacterCustomizationComponent.EnableTheme("Anchor", false);
        for (int j = 0; j < m_StepComponents.Count && anchors.Count != 0; j++)
        {
            if (m_StepComponents[j].ID == COMPONENT_TYPE_HAIR)
            {
                // Top hair components pair with the first anchor whose name contains the top
                // anchor name, and other hair components pair with the first bottom anchor.
                if (m_StepComponents[j].gameObject.name.Contains(TOP_HAIR_OBJ_NAME))
                {
                    for (int i = 0; i < anchors.Count; i++)
                    {
                        if (anchors[i].name.Contains(TOP_HAIR_ANCHOR_NAME))
                        {
                            m_StepComponents[j].DisableHint();
                            break;
                        }
                    }
                }
                else if (m_StepComponents[j].gameObject.name.Contains(COMPONENT_TYPE_HAIR))
                {
                    for (int i = 0; i < anchors.Count; i++)
                    {
                        if (anchors[i].name.Contains(BOTTOM_HAIR_ANCHOR_NAME))
                        {
                            m_StepComponents[j].DisableHint();
                            break;
                        }
                    }
                }
            }
        }
    }

    private void SetCanvas(string theme)
    {
        // Stored before the anchor check, so CloseView sees the theme even if no mask was set.
        m_SelectedTheme = theme;

		// Uses the same pairing as DisableHairHint, but sets each matched component's mask from
		// the theme, the anchor and the selected character's asset name.
		var anchors    = m_CharacterCustomizationComponent.EnableTheme("Anchor", false);
        for (int j = 0; j < m_StepComponents.Count && anchors.Count != 0; j++)
        {
            if (m_StepComponents[j].ID == COMPONENT_TYPE_HAIR)
            {
                if (m_StepComponents[j].gameObject.name.Contains(TOP_HAIR_OBJ_NAME))
                {
                    for (int i = 0; i < anchors.Count; i++)
                    {
                        if (anchors[i].name.Contains(TOP_HAIR_ANCHOR_NAME))
                        {
                        m_StepComponents[j].SetMask(theme, anchors[i], StepActivitiesEnums.EnumToAssetName(m_SelectedCharacter.ToString()));
                        break;
                    }
                }
            }
                else if (m_StepComponents[j].gameObject.name.Contains(COMPONENT_TYPE_HAIR))
                {
                    for (int i = 0; i < anchors.Count; i++)
                    {
                        if (anchors[i].name.Contains(BOTTOM_HAIR_ANCHOR_NAME))
                        {
                        m_StepComponents[j].SetMask(theme, anchors[i], StepActivitiesEnums.EnumToAssetName(m_SelectedCharacter.ToString()));
                        break;
                    }
                }
            }

        }
            else if (m_StepComponents[j].ID == "Face")
            {
                // The face uses the first anchor. The final true argument also starts the hint
                // that shows where to paint.
                if (anchors == null || anchors.Count == 0)
                    break;

			m_StepComponents[j].SetMask(theme, anchors[0],StepActivitiesEnums.EnumToAssetName(m_SelectedCharacter.ToString()), true);
    }
	}
    }
    #endregion Reminder

    private void ShowBrushAndColorWheel( bool showImmediate = false)
    {
        // Adds the handler on every call; SlideInColorWheel and OnDestroy remove it.
        m_TrayControllers[COLOR_WHEEL].UIPanel.PanelAnimationComplete   += OnColorWheelShown;

        // The wheel panel is shown, the anchor is restored on screen, and the tool travels back to
        // it.
        m_TrayControllers[COLOR_WHEEL].UIPanel.Show(true, true);
        m_ColoringToolAnchor.position   = new Vector3(m_ToolAnchorOnScreenPosition.x, m_ToolAnchorOnScreenPosition.y, m_ToolAnchorOnScreenPosition.z);
        ReturnToolToAnchor();

        // The brush hint pulses until the first canvas touch stops it.
        ToggleBrushHint();
    }

    private void HideBrushAndColorWheel()
    {
        m_TrayControllers[COLOR_WHEEL].UIPanel.Hide( 0f, false);
        // The anchor is parked off screen by BRUSH_OFFSCREEN_OFFSET.
        m_ColoringToolAnchor.position   = new Vector3(m_ToolAnchorOnScreenPosition.x - BRUSH_OFFSCREEN_OFFSET, m_ToolAnchorOnScreenPosition.y, m_ToolAnchorOnScreenPosition.z);

        // The tool itself is shifted by the same amount, since it may not be sitting at its
        // anchor.
        if( m_ColoringTool != null)
        {
            var coloringToolPosition    = m_ColoringTool.transform.position;
            coloringToolPosition.x      -= BRUSH_OFFSCREEN_OFFSET;
            m_ColoringTool.transform.position   = coloringToolPosition;
        }
    }

    #region Hint
    private void ToggleWardrobeHint(bool startHint = true)
    {
        if (startHint)
        {
            // Only WardrobeScrollDataItem entries pulse; other tray items are skipped.
            foreach (var itemInTray in m_TrayControllers["ItemSelection"].ScrollData.ComponentList)
            {
                if(itemInTray is WardrobeScrollDataItem)
                {
                    (itemInTray as WardrobeScrollDataItem).StartPulse();
                }
            }
        }
        else
        {
            foreach (var itemInTray in m_TrayControllers["ItemSelection"].ScrollData.ComponentList)
            {
                if(itemInTray is WardrobeScrollDataItem)
                {
                    (itemInTray as WardrobeScrollDataItem).StopPulse();
                }
            }
        }
    }

    private void ToggleColorWheelHint(bool startHint = true)
    {
        if (m_ColorWheelHint == null)
        {
            return;
        }

        if (startHint)
        {
            m_ColorWheelHint.StartPulsing();
        }
        else
        {
            m_ColorWheelHint.StopPulsing();
        }
    }

    private void ToggleBrushHint(bool startHint = true)
    {
        if (m_BrushHint == null)
        {
            // The first call needs m_ColoringTool to be set; if no hint is found, the lookup is
            // tried again next time.
            m_BrushHint = m_ColoringTool.GetComponentInChildren<PulseHint>();
        }

        if (m_BrushHint != null)
        {
            if (startHint)
            {
                m_BrushHint.StartPulsing(false, true);
            }
            else
            {
                m_BrushHint.StopPulsing();
            }
        }
    }
    #endregion Hint

    #region EventActions
    private void OnColorWheelShown(bool isHidden)
    {
        // The panel reports whether it ended hidden; the wheel hint pulses only while the wheel is
        // shown.
        ToggleColorWheelHint(!isHidden);
    }
    #endregion EventActions

    private void ReturnToolToAnchor()
    {
        // The ratio restarts at 0 so the return begins from the tool's current spot; mid-touch,
        // only the ratio resets and the return is not started.
        m_ToolReturnToAnchorRatio   = 0f;
        if( !m_IsTouching)
            m_ToolReturningToAnchor = true;
    }
}
