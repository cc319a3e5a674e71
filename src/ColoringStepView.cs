/*
 * Runs a coloring step. LoadStep collects the ColoringCanvas under each step component, observes
 * it, and loads the coloring tool prefab once. Opening the view enables every component's canvas
 * and hint, and a step change disables them. A chosen pastille passes its color data to every
 * component and to the tool and records the color id. Touch notifications from the canvases move
 * the tool with the finger, play its sound, send start and end events, and add the color id to the
 * current step when a stroke ends; Update then eases the tool back to its anchor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Provides implementation for a generic coloring step view.
/// </summary>

public class ColoringStepView : ColoringStepView<ColoringStep, ColoringStepComponent>
{
}

/// <summary>
/// Generic over a ColoringStep type T and a ColoringStepComponent type U; the plain
/// ColoringStepView above fixes both to the base types.
/// </summary>
public class ColoringStepView<T, U> : StepView<T, U>
	where T : ColoringStep
	where U : ColoringStepComponent
{
	/// <summary>
	/// Event names passed to SendEvent when a stroke starts, when it ends, and when a pastille
	/// color is chosen.
	/// </summary>
	public const string COLORING_STARTED_EVENT = "ColoringStarted";
	public const string COLORING_ENDED_EVENT = "ColoringEnded";
	public const string COLOR_SELECTED_EVENT = "ColorSelected";
	
    /// <summary>
    /// Folder prefix passed to GameAssetLoader together with the step's ToolPrefabPath.
    /// </summary>
    protected const string TOOLS_PREFAB_PATH_PREFIX = "GameItems/ColoringTools/";
    
    #region serialize fields
    
    /// <summary>
    /// When set, OnCanvasTouchMoved cancels every touch once the tool leaves the collider bounds,
    /// widened by m_ResetMargin, of all enabled canvases.
    /// </summary>
    [TooltipAttribute("If this is enabled, the tool will automatically return when the player touches out of collider bounds +- Reset Margin")]
    [SerializeField]
    [HeaderAttribute("ToolHandling")]
    protected bool m_ResetToolWhenOutOfCollider;

    /// <summary>
    /// Home position and scale of the tool. Its z is also the depth used while the tool follows a
    /// touch, so CalculateToolPositionOnScreen needs it to be set.
    /// </summary>
    [SerializeField]
    protected Transform m_ColoringToolAnchor;
    
    
    #endregion
    
    /// <summary>
    /// List of canvases being used for this view.
    /// </summary>
    protected List<ColoringCanvas> m_ColoringCanvases = new List<ColoringCanvas>();
    
	/// <summary>
    /// The tool used for coloring.
    /// </summary>
    protected ColoringTool m_ColoringTool = null;
    
    /// <summary>
    /// True while Update eases the tool toward the anchor; it starts true, so the tool heads there
    /// from the first frame.
    /// </summary>
    protected bool m_ToolReturningToAnchor = true;
    /// <summary>
    /// Lerp factor for the return, raised by Time.deltaTime each frame and capped at 1.
    /// </summary>
    protected float m_ToolReturnToAnchorRatio = 0.0f;
    
    /// <summary>
    /// Item id of the current color; while empty, ending a stroke records nothing.
    /// </summary>
    protected string m_CurrentColorSelected = string.Empty;
    
	protected override void OnDestroy()
    {
        base.OnDestroy();
        
        // Stops observing the canvases that RegisterCanvas added.
        UnregisterCanvas();
    }
	
	protected override void Update()
	{
		base.Update();
		
		if (m_ToolReturningToAnchor)
		{
			UpdateToolPosition();
		}
	}
	
	public override void LoadStep()
	{
		base.LoadStep();
		RegisterCanvas();
		LoadColoringTool();
	}
	
	/// <summary>
	/// Updates the tool position.
	/// </summary>
	protected virtual void UpdateToolPosition()
	{
		// The ratio reaches 1 after about one second of frames. Each frame lerps from the tool's
		// current position, so at ratio 0.5 it covers half the remaining gap that frame. At 1 it
		// lands on the anchor and the return ends.
		m_ToolReturnToAnchorRatio += Time.deltaTime;
		if (m_ToolReturnToAnchorRatio > 1.0f)
		{
			m_ToolReturnToAnchorRatio = 1.0f;
			m_ToolReturningToAnchor = false;
		}
		
		if (m_ColoringToolAnchor != null && m_ColoringTool != null)
		{
			m_ColoringTool.transform.position = Vector3.Lerp(m_ColoringTool.transform.position, m_ColoringToolAnchor.position, m_ToolReturnToAnchorRatio);
		}
	}
	
    /// <summary>
    /// Registers all coloring canvases for observation.
    /// </summary>
    protected virtual void RegisterCanvas()
    {
		// Takes only the first ColoringCanvas found under each component, and skips components
		// that have none.
		foreach(ColoringStepComponent component in m_StepComponents)
		{
        	ColoringCanvas coloringCanvas = component.GetComponentInChildren<ColoringCanvas>();
	        if (coloringCanvas != null)
	        {
	            m_ColoringCanvases.Add(coloringCanvas);
	            coloringCanvas.RegisterObserver(this);
	        }
		}
    }
	
	/// <summary>
    /// Unregisters all coloring canvases for observation.
    /// </summary>
    protected virtual void UnregisterCanvas()
    {
        // Only unregisters; the list itself is left filled.
        foreach (ColoringCanvas canvas in m_ColoringCanvases)
        {
            if (canvas != null)
            {
                canvas.UnregisterObserver(this);
            }
        }
    }
    
	/// <summary>
	/// Loads the coloring tool.
	/// </summary>
	protected virtual void LoadColoringTool()
	{
		// Loads the tool once; later calls reuse the same instance.
		if (m_ColoringTool == null)
		{
			// The prefab is found from the step's ToolPrefabPath under the tools prefix, and the
			// result is used without a null check.
			m_ColoringTool = GameAssetLoader.LoadAssetItem<ColoringTool>(m_Step.ToolPrefabPath, TOOLS_PREFAB_PATH_PREFIX);
			// Parented to the view so it moves with the view and is destroyed along with it.
			m_ColoringTool.transform.parent = transform;
			
			if (m_ColoringToolAnchor != null)
			{
				m_ColoringTool.transform.position = m_ColoringToolAnchor.position;
				m_ColoringTool.transform.localScale = m_ColoringToolAnchor.localScale;
			}
		}
	}
    #region StepView methods

	protected override void OnViewOpened()
	{
		base.OnViewOpened();
		OpenTrays();
		ActivateCanvas();
	}
	
	protected override void OnStepChanged()
	{
		base.OnStepChanged();
		// A step change disables every component's canvas and stops its hint.
		DisableCanvas();
	}
	
	protected virtual void ActivateCanvas()
	{
		m_StepComponents.ForEach(
		(U stepComponent) => 
		{
			stepComponent.ActivateCanvas();
		});
	}
	
	protected virtual void DisableCanvas()
	{
		
		m_StepComponents.ForEach(
		(U stepComponent) => 
		{
			stepComponent.DisableCanvas();
		});
	}
	
    /// <summary>
    /// Responds to pastille selected.
    /// </summary>
    protected override void OnPastilleSelected(ItemContainer itemContainer)
    {
        base.OnPastilleSelected(itemContainer);
        
		// stopping the pulsing animation
    	Achievement achievement = StepManager.Instance.GameFlow.CurrentAchievement;
		if (achievement != null)
		{
			// Stops the tray's pulsing only when the current achievement lists this item id under
			// the step's requirement type.
			if (achievement.ContainsRequirement(itemContainer.m_ItemId, m_Step.AchievementRequirementType))
			{
				TrayController controller = RetrieveSelectionTray();
				controller.StopPulsingItems();
			}
		}
		
		// Only pastilles that carry ColoringStepScrollDataItem data change the brush, tool and
		// highlight.
		if (itemContainer != null && itemContainer.ScrollDataItem is ColoringStepScrollDataItem)
		{
			m_StepComponents.ForEach(
			(U stepComponent) => 
			{
				// Every component gets the same color data, so all canvases draw with the chosen
				// brush.
				stepComponent.OnPastilleChanged(itemContainer.ScrollDataItem as ColoringStepScrollDataItem);
			});
			
			// Update tool
			UpdateToolProperties(itemContainer.ScrollDataItem as ColoringStepScrollDataItem);
			
			// Highlight selected tube
			RetrieveSelectionTray().HighlightItem(itemContainer.m_ItemId);
			
			// Kept so that OnCanvasTouchEnded can add this id to the current step.
			m_CurrentColorSelected = itemContainer.ScrollDataItem.m_ItemId;
			SendEvent(COLOR_SELECTED_EVENT);
		}
    }
    
	/// <summary>
	/// Unlike OnPastilleSelected, this skips the base call, the tool update, the highlight and
	/// COLOR_SELECTED_EVENT. It only switches the brushes and records the id.
	/// </summary>
	protected override void OnItemSelected(string trayName, ItemContainer itemContainer)
	{
		if (itemContainer != null && itemContainer.ScrollDataItem is ColoringStepScrollDataItem)
		{
			m_StepComponents.ForEach(
			(U stepComponent) => 
			{
				stepComponent.OnPastilleChanged(itemContainer.ScrollDataItem as ColoringStepScrollDataItem);
			});
			
			m_CurrentColorSelected = itemContainer.ScrollDataItem.m_ItemId;
		}
	}
	
    protected virtual Vector3 CalculateToolPositionOnScreen(Vector3 touchPosition)
    {
		// Keeps the touch's world x and y and takes z from the anchor, so the tool stays at the
		// anchor's depth.
		return new Vector3(touchPosition.x, touchPosition.y, m_ColoringToolAnchor.position.z);
	}
	
	protected virtual void UpdateToolProperties(ColoringStepScrollDataItem dataItem)
	{
		// Makes sure the tool exists before its color is set.
		LoadColoringTool();
		m_ColoringTool.SetToolProperties(dataItem);
	}
	
	protected virtual void OnCanvasTouchBegan(ColoringCanvas coloringCanvas)
	{
		if (m_ColoringTool != null)
		{
            m_ColoringTool.transform.position = CalculateToolPositionOnScreen(coloringCanvas.TouchPosition);
			// Turns off the return easing so Update does not pull the tool away while it follows
			// the finger.
			m_ToolReturningToAnchor = false;
            m_ColoringTool.StartToolSFX();
		}
		
		SendEvent(COLORING_STARTED_EVENT);
	}
	
	protected virtual void OnCanvasTouchMoved(ColoringCanvas coloringCanvas)
	{
		if (m_ColoringTool != null)
		{
            m_ColoringTool.transform.position = CalculateToolPositionOnScreen(coloringCanvas.TouchPosition);
            
            if (m_ResetToolWhenOutOfCollider && !isColorToolIsInCollider())
            {
                // Cancels all current touches through TouchManager when the tool strays outside
                // the widened bounds.
                TouchManager.Instance.CancelAllTouches();
            }
        }
	}
    
    /// <summary>
    /// The reset margin.
    /// </summary>
    [SerializeField]
    private float m_ResetMargin = 50;
    
    /// <summary>
    /// Checks whether the tool is within the bounds of an enabled canvas collider, extended by the reset margin.
    /// </summary>
    /// <returns></returns>
    protected bool isColorToolIsInCollider()
    {
        // Starts false, so with no enabled canvas the tool counts as outside.
        bool result = false;
        
        Vector3 center              = new Vector3();
        Vector3 extent              = new Vector3();
        
        Vector3 toolPosition        = m_ColoringTool.transform.position;
        
        for (int i = 0; i < m_ColoringCanvases.Count; i++)
        {
            
            // Canvases that are disabled do not count as places the tool may be.
            if (m_ColoringCanvases[i].IsEnabled == false)
                continue;
            
            // Uses each canvas's Collider world bounds, so every enabled canvas needs a Collider.
            center = m_ColoringCanvases[i].GetComponent<Collider>().bounds.center;
            extent = m_ColoringCanvases[i].GetComponent<Collider>().bounds.extents;
            
            Vector2 maxRange    = new Vector2(center.x + extent.x, center.y + extent.y);
            Vector2 minRange    = new Vector2(center.x - extent.x, center.y - extent.y);
            
            // Strict check of x and y only, with z ignored. For center x 0, extent 2 and margin
            // 50, the tool is inside only when x is between -52 and 52, excluding both ends.
            if (toolPosition.x > (minRange.x - m_ResetMargin) 
                && toolPosition.x < (maxRange.x + m_ResetMargin) 
                && toolPosition.y > (minRange.y - m_ResetMargin) 
                && toolPosition.y < (maxRange.y + m_ResetMargin))
            {
                // One matching canvas is enough, so the loop stops there.
                result = true;
                break;
            }
        }
        
        return result;
    }
    
	protected virtual void OnCanvasTouchEnded(ColoringCanvas coloringCanvas)
	{
		if (m_ColoringTool != null)
		{
            m_ColoringTool.StopToolSFX();
			m_ToolReturningToAnchor = true;
			// Resets the ratio so the next easing back to the anchor starts from zero.
			m_ToolReturnToAnchorRatio = 0.0f;
			
			if (!string.IsNullOrEmpty(m_CurrentColorSelected))
			{
				// Adds the current color id to the current step once for each ended stroke.
				StepManager.Instance.GetCurrentStep().AddItem(m_CurrentColorSelected);
			}
		}
		
		// Sent even when no tool is loaded.
		SendEvent(COLORING_ENDED_EVENT);
	}
	
	#endregion
	
	public override void OnNotify(ISubject subject, System.Object args)
	{
		base.OnNotify(subject, args);
		
		// Handles only touch-state notifications from ColoringCanvas subjects; other subjects and
		// states reach only the base OnNotify.
		if (subject is ColoringCanvas && args is TouchableComponent.TouchableComponentState)
		{
			if ((TouchableComponent.TouchableComponentState)args == TouchableComponent.TouchableComponentState.TOUCH_BEGAN)
			{
				OnCanvasTouchBegan(subject as ColoringCanvas);
			}
			else if ((TouchableComponent.TouchableComponentState)args == TouchableComponent.TouchableComponentState.TOUCH_MOVED)
			{
				OnCanvasTouchMoved(subject as ColoringCanvas);				
			}
			else if ((TouchableComponent.TouchableComponentState)args == TouchableComponent.TouchableComponentState.TOUCH_ENDED)
			{
				OnCanvasTouchEnded(subject as ColoringCanvas);				
			}
		}
	}
}
