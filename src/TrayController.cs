/*
 * Drives an item tray: it loads tray data into a data controller, shows and hides a panel, and
 * passes item taps, drags, drops and scroll selections on to a listener when the item is not
 * locked. OpenTray and CloseTray set m_CurrentState at once. OnPanelAnimationCompleted later sets
 * the state again from the panel's hidden flag and raises the open or close event. Update
 * re-pulses the item given to StartConstantPulse once per m_TimeBetweenPulse seconds, until
 * StopPulsingItems is called or the tray closes. InitTray loads the scroll data and settles the
 * panel's starting state before selection and snapping use them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Security;

public class TrayController : ItemManager
{
	public enum eState
	{
		OPENED,
		CLOSED
	}

	#region Consts
	/// <summary>
	/// Pulse interval in seconds, used as the inspector default for m_TimeBetweenPulse.
	/// </summary>
	protected const float DEFAULT_TIME_BETWEEN_PULSE = 3f;
	#endregion

	#region Inspector Fields
	[SerializeField] protected TrayDataController m_TrayDataController;
	[SerializeField] protected Transform m_TabAnchor;
	[Header("Touch Blocker")]
	[SerializeField] protected TouchBlocker m_TouchBlocker;
	/// <summary>
	/// InitTray can turn this on from tray data but never turns it off.
	/// </summary>
	[SerializeField] protected bool m_AutoScrollOnTrayOpened;

	[Header("Open and Close Properties")]
	[Tooltip("When TRUE, the StepView will not auto Open/Close the tray.")]
	[SerializeField] protected bool m_AutoOpenTray = true;
	[SerializeField] protected UIPanel m_UIPanel;
	[SerializeField] protected AudioClip m_OpenTraySFX;
	[SerializeField] protected AudioClip m_CloseTraySFX;
	
	[Header("Selected Item Properties")]
	[Tooltip("Automatically highlights the selected (closest to center by default) component")]
	[SerializeField] protected bool m_AutoHighlightOnSelected;
	/// <summary>
	/// HighlightItem plays one clip from this set, chosen at random.
	/// </summary>
	[SerializeField] protected AudioClip[] m_OnSelectedSFX;
	
	[SerializeField]protected AudioClip m_ItemDropSFX;
	[Header("Pulsing Properties")]
	[SerializeField] protected float m_TimeBetweenPulse = DEFAULT_TIME_BETWEEN_PULSE;
	#endregion

	#region Member Variables
	protected TrayButtonGroup m_TrayButtonGroup;

	// Cache Data
	protected int m_SelectedTabIndex;
	/// <summary>
	/// Written by OpenTray and CloseTray as soon as they are called, and again by
	/// OnPanelAnimationCompleted when the panel's animation finishes.
	/// </summary>
	protected eState m_CurrentState;
	protected ITrayListener m_TrayListener;

	/// <summary>
	/// Seconds gathered toward the next repeat pulse; Update only advances it while m_ShouldPulse
	/// is set.
	/// </summary>
	protected float m_PulseTimer;
	protected bool m_ShouldPulse;
	protected string m_LastPulsingItemId = string.Empty;
	
	//Command Dependency Fields
	protected string m_DefaultSelectionId = string.Empty;
	#endregion

	#region Events
	public event Action m_OnTrayCloseEvent;
	public event Action m_OnTrayOpenEvent;
	#endregion

	#region Properties
	public TrayDataController TrayDataController { get { return m_TrayDataController; } }
	public eState TrayState { get { return m_CurrentState; } }
	public ITrayListener TrayListener { get { return m_TrayListener; } set { m_TrayListener = value; } }
	public TrayButtonGroup TabButtons { get { return m_TrayButtonGroup; } }
	public string TrayID { get; set; }
	public UIPanel UIPanel { get { return m_UIPanel; } }
	public bool AutoOpenTray { get { return m_AutoOpenTray; } }
	public ScrollData ScrollData { get { return m_TrayDataController.ScrollData; } }
	#endregion

	#region Mono Inherited Methods
	/// <summary>
	/// The starting state follows the panel's hide-on-start flag. Registering the completion
	/// callback lets panel animations drive the open and close handling.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		if( m_UIPanel != null )
		{
			m_CurrentState = (m_UIPanel.m_HideOnStart) ? eState.CLOSED : eState.OPENED;
			m_UIPanel.PanelAnimationComplete = OnPanelAnimationCompleted;
		}
	}

	/// <summary>
	/// Clears event subscribers and the panel callback, so the panel no longer calls into this
	/// destroyed object.
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();
		m_OnTrayCloseEvent = null;
		m_OnTrayOpenEvent = null;
		m_TrayButtonGroup = null;
		m_TrayDataController = null;
		m_TabAnchor = null;
		if( m_UIPanel != null )
		{
			m_UIPanel.PanelAnimationComplete = null;
			m_UIPanel = null;
		}
		m_TouchBlocker = null;
	}

	/// <summary>
	/// While paused the timer does not advance. Subtracting the interval keeps the overshoot: with
	/// an interval of 3 and a timer of 3.05, the timer drops to 0.05, so the next pulse comes 2.95
	/// s later.
	/// </summary>
	protected virtual void Update()
	{
		if( PauseManager.Instance.IsPaused )
		{
			return;
		}

		if( m_ShouldPulse )
		{
			m_PulseTimer += Time.deltaTime;
			if( m_PulseTimer >= m_TimeBetweenPulse )
			{
				m_PulseTimer -= m_TimeBetweenPulse;
				if( !string.IsNullOrEmpty(m_LastPulsingItemId) )
				{
					PulseItem(m_LastPulsingItemId);
				}
			}		
		}
        
	}
	#endregion

	#region Public Main Methods
    /// <summary>
    /// Does nothing without a data controller. A panel hidden on start is hidden again; any other
    /// tray is treated as already open through OnPanelAnimationCompleted(false), which raises the
    /// open event. That runs before the tray data's auto-scroll flag is copied, so only the
    /// inspector value applies to that first open.
    /// </summary>
    public virtual void InitTray(TrayData trayData)
    {
		if( m_TrayDataController != null )
		{
			LoadTabButtonGroup();

			// Load Tray Data
            m_TrayDataController.InitTrayData(trayData.ScrollDatas);
            
			// Stop tray animations
			if( m_UIPanel != null && m_UIPanel.m_HideOnStart )
			{
				m_UIPanel.Hide(true, true);
			}
			else
			{
				OnPanelAnimationCompleted(false);
			}

			// Tray internal Data
			TrayID = trayData.TrayName;
			m_DefaultSelectionId = trayData.TrayDefaultSelection;
			
			// An inspector value of true wins; tray data can only turn auto-scroll on.
			if (!m_AutoScrollOnTrayOpened)
			{
				m_AutoScrollOnTrayOpened = trayData.AutoScrollOnOpened;
			}
		}
	}

    public virtual void ToggleTray()
    {
		if( m_CurrentState == eState.OPENED )
		{
			CloseTray();
		}
		else if( m_CurrentState == eState.CLOSED )
		{
			OpenTray();
		}
    }

    /// <summary>
    /// Does nothing if already closed. A visible panel is hidden and the sound plays, and the close
    /// event follows when the animation completes. A panel that is already hidden raises the close
    /// event directly. With no panel, the close handling runs at once. In every path the state
    /// becomes CLOSED and touches are blocked.
    /// </summary>
    public virtual void CloseTray()
    {
		if( m_CurrentState != eState.CLOSED )
		{
			if(m_UIPanel != null)
			{
				if( !m_UIPanel.IsHidden )
				{
					m_UIPanel.Hide(true, true);

					if( m_CloseTraySFX != null )
					{
						AudioManager.Instance.PlaySFX(m_CloseTraySFX);
					}
				}
				else if( m_OnTrayCloseEvent != null )
				{
					m_OnTrayCloseEvent();
				}

			}
			else
			{
				OnPanelAnimationCompleted(true);
			}

			m_CurrentState = eState.CLOSED;

			BlockTouch();
		}
    }

    /// <summary>
    /// Mirror of CloseTray. Scroller items are repositioned only when a hidden panel is shown, not
    /// when it was already visible or when there is no panel.
    /// </summary>
    public virtual void OpenTray()
    {
		if( m_CurrentState != eState.OPENED )
		{
			if( m_UIPanel != null )
			{
				if( m_UIPanel.IsHidden )
				{
                    m_UIPanel.Show(true, true);

					if( m_OpenTraySFX != null )
					{
						AudioManager.Instance.PlaySFX(m_OpenTraySFX);
					}

					RepositionScrollerItems();
				}
				else if( m_OnTrayOpenEvent != null )
				{
					m_OnTrayOpenEvent();
				}
			}
			else
			{
				OnPanelAnimationCompleted(false);
			}

			m_CurrentState = eState.OPENED;
			
			UnblockTouch();

		}
    }
	#endregion

	#region Touch Blocker Methods
	/// <summary>
	/// Turns on the BoxCollider on the blocker object, so the blocker must carry one. CloseTray
	/// calls this, and OpenTray calls UnblockTouch.
	/// </summary>
	public virtual void BlockTouch()
	{
		if( m_TouchBlocker != null )
		{
			m_TouchBlocker.GetComponent<BoxCollider>().enabled = true;
		}
	}

	public virtual void UnblockTouch()
	{
		if( m_TouchBlocker != null )
		{
			m_TouchBlocker.GetComponent<BoxCollider>().enabled = false;
		}
	}

	#endregion

	#region Select Tab

	/// <summary>
	/// Snaps the scroller to the item's index, then runs the full tap handling for every container
	/// with that id, so the listener hears about it as if the user had tapped it.
	/// </summary>
	public virtual void SelectItemById(string itemId)
	{
		int index = m_TrayDataController.ScrollItemController.GetItemIndexByItemId( itemId );

		m_TrayDataController.ScrollItemController.SnapToItem( index );

		foreach (GameObject go in m_TrayDataController.ScrollItemController.ItemContainers)
		{
			ItemContainer itemContainer = go.GetComponent<ItemContainer>();

			if (itemContainer.m_ItemId == itemId)
				OnItemTouchTap(itemContainer);
		}
	}
	#endregion

	#region Item Actions
    public virtual void OnItemSuccessfullySelected(string itemID)
    {
        HighlightItem(itemID);

        m_TrayDataController.OnItemSelected(itemID);
    }

	/// <summary>
	/// Stops every pulse before the item is moved to the top.
	/// </summary>
	public virtual void SetTopItem(string itemID)
	{
		if( m_TrayDataController != null )
		{
			m_TrayDataController.StopPulsingItems(true);
			m_TrayDataController.SetTopItem(itemID);
		}
	}

	public virtual void PulseRandomItem()
	{
		if( m_TrayDataController != null )
		{
			m_TrayDataController.PulseRandomItem();
		}
	}

	public virtual void PulseItem(string itemID)
	{
		if( m_TrayDataController != null )
		{
			m_TrayDataController.PulseItem(itemID, true, true);
		}
	}

	/// <summary>
	/// Also clears m_ShouldPulse so Update stops re-pulsing; m_LastPulsingItemId is kept.
	/// </summary>
	public virtual void StopPulsingItems()
	{
		if( m_TrayDataController != null )
		{
			m_TrayDataController.StopPulsingItems(false);
		}

		m_ShouldPulse = false;
	}

    /// <summary>
    /// Leaves m_ShouldPulse set, so if this is the constant-pulse item, Update pulses it again at
    /// the next interval.
    /// </summary>
    public virtual void StopPulsingItem(string itemID)
    {
        if(m_TrayDataController != null)
        {
            m_TrayDataController.StopPulsingItem(itemID, false);
        }
    }

	/// <summary>
	/// The sound plays only when there is no panel or the panel is visible, and subclasses can mute
	/// it through OnSelectedSFXCheck. The visual highlight is applied either way.
	/// </summary>
	public virtual void HighlightItem(string itemID)
	{
		if(OnSelectedSFXCheck())
		{
			if (m_UIPanel == null || !m_UIPanel.IsHidden)
			{
				AudioManager.Instance.PlayRandomSFX(m_OnSelectedSFX);
			}
		}

		if (m_TrayDataController != null)
		{
			m_TrayDataController.HighlightItem(itemID);
		}
	}

	public virtual void UnhighlightItem()
	{	
		if( m_TrayDataController != null )
		{
			m_TrayDataController.UnhighlightItem();
		}
	}

	/// <summary>
	/// Pulses at once. Resetting the timer puts the next repeat a full interval later.
	/// </summary>
	public virtual void StartConstantPulse(string itemId)
	{
		m_LastPulsingItemId = itemId;
		m_PulseTimer = 0f;
		m_ShouldPulse = true;
		PulseItem(itemId);
	}

	public virtual void OnColorChanged(Color color)
    {
		m_TrayDataController.ChangeItemColors(color, false);
    }
	#endregion

	#region ISubject Inherited Methods
	/// <summary>
	/// For a ToggleButtonGroup, args must be the tab index as an int; any other type makes the cast
	/// throw InvalidCastException.
	/// </summary>
	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);

		if( subject is ToggleButtonGroup )
		{
			OnTabSelected((int)args);
		}
    
	}
	#endregion

	#region ItemManager Inherited Methods
	/// <summary>
	/// With a listener set, the data controller highlights the item even when auto-highlight is
	/// off. A locked item goes only to the OnItemLockedSelected hook.
	/// </summary>
	protected override void OnItemTouchTap(ItemContainer itemContainer)
	{
		base.OnItemTouchTap(itemContainer);

		if( IsItemLocked(itemContainer.m_ItemId) == false )
		{
			// Automatically highlights the select component
			if( m_AutoHighlightOnSelected )
			{
				HighlightItem(itemContainer.m_ItemId);
			}
			
			if(m_TrayListener != null)
			{
				m_TrayDataController.HighlightItem(itemContainer.m_ItemId);

				// Alert the StepView
				m_TrayListener.OnItemTouchTap( TrayID, itemContainer );
			}
		}
		else
		{
			OnItemLockedSelected();
		}
		
	}

	/// <summary>
	/// Subclass hook for muting the selection sound; the default always allows it.
	/// </summary>
	protected virtual bool OnSelectedSFXCheck()
	{
		return true;
	}
	
	/// <summary>
	/// Subclass hook; by default no item is locked.
	/// </summary>
	protected virtual bool IsItemLocked(string itemID)
	{
		return false;
	}
	
	protected virtual void OnItemLockedSelected()
	{

	}
	
	/// <summary>
	/// Refreshes the dragged item's clipping before the listener is told about the drag.
	/// </summary>
	protected override void OnItemTouchDrag(ItemContainer itemContainer)
	{
		base.OnItemTouchDrag(itemContainer);

		if( IsItemLocked(itemContainer.m_ItemId) == false )
		{
			if( m_TrayDataController != null )
			{
				m_TrayDataController.RefreshAssetClipping(itemContainer.gameObject, false);
			}
		
			if(m_TrayListener != null)
			{
				// Alert the StepView
				m_TrayListener.OnItemTouchDrag( TrayID, itemContainer );
			}
		}
		else
		{
			OnItemLockedSelected();
		}
	}

	/// <summary>
	/// Auto-highlight runs before the lock check. The drop sound, the highlight and the listener
	/// call need both a listener and an unlocked item.
	/// </summary>
	protected override void OnItemTouchDrop(ItemContainer itemContainer)
	{
		base.OnItemTouchDrop(itemContainer);

		// Automatically highlights the select component
		if( m_AutoHighlightOnSelected )
		{
			HighlightItem(itemContainer.m_ItemId);
		}

		if(m_TrayListener != null && !IsItemLocked(itemContainer.m_ItemId))
		{
			AudioManager.Instance.PlaySFX(m_ItemDropSFX);
			m_TrayDataController.HighlightItem(itemContainer.m_ItemId);

			// Alert the StepView
			m_TrayListener.OnItemTouchDrop( TrayID, itemContainer );
		}
	}

	/// <summary>
	/// Scroll selection and snapping (OnItemSnap) both report to the listener with this tray's id.
	/// </summary>
	protected override void OnScrollSelectItem(ScrollDataItem dataItem)
	{
		// Automatically highlights the select component
		if( m_AutoHighlightOnSelected )
		{
			HighlightItem(dataItem.ItemId);
		}

		m_TrayListener.OnTrayItemSelected( TrayID, dataItem );
	}

	protected override void OnItemSnap(ScrollDataItem dataItem)
	{
		// Automatically highlights the select component
		if( m_AutoHighlightOnSelected )
		{
			HighlightItem(dataItem.ItemId);
		}

		m_TrayListener.OnTrayItemSelected( TrayID, dataItem );
	}
	#endregion

	#region Overridable Methods
	/// <summary>
	/// Switches the scroll data to the tab's set and opens the tray. The index is stored last and
	/// OnTabSelected compares against it.
	/// </summary>
	protected void SelectTab(int tabIndex)
	{
		if( m_TrayButtonGroup != null )
		{
			m_TrayButtonGroup.SetActiveButton(tabIndex);
		}

	    m_TrayDataController.SetScrollData(tabIndex);
		OpenTray();

		m_SelectedTabIndex = tabIndex;
	}

	/// <summary>
	/// The state is derived from the panel: a finished Show reports false, which gives OPENED and
	/// runs OnTrayOpened; a finished Hide reports true, which gives CLOSED and runs OnTrayClosed.
	/// </summary>
	protected virtual void OnPanelAnimationCompleted(bool isHidden)
	{	
		m_CurrentState =  (isHidden) ? eState.CLOSED : eState.OPENED;

		switch( m_CurrentState )
		{
		case eState.OPENED:
			OnTrayOpened();
			break;

		case eState.CLOSED:
			OnTrayClosed();
			break;
		}
	}

	protected virtual void OnTrayOpened()
	{
		if( m_OnTrayOpenEvent != null )
		{
			m_OnTrayOpenEvent();
		}
		
		if (m_AutoScrollOnTrayOpened)
		{
			AutoScrollTray();
		}
	}
	
	protected virtual void AutoScrollTray()
	{
		m_TrayDataController.AutoScroll360();
	}
	
	/// <summary>
	/// Ends the constant-pulse loop in Update without asking the data controller to stop pulses
	/// that are already running.
	/// </summary>
	protected virtual void OnTrayClosed()
	{
		if( m_OnTrayCloseEvent != null )
		{
			m_OnTrayCloseEvent();
		}

		m_ShouldPulse = false;
	}

	/// <summary>
	/// Resetting the index to 0 means a later OnTabSelected(0) is ignored as the same tab.
	/// </summary>
	protected virtual void UnloadTabs()
	{
		if( m_TrayButtonGroup != null )
		{
			UnityEngine.Object.Destroy( m_TrayButtonGroup.gameObject );
			m_TrayButtonGroup = null;
		}

		m_SelectedTabIndex = 0;
	}

	protected virtual void LoadTabButtonGroup()
	{
	}

	protected virtual void OnTabSelected(int tabIndex)
	{
		// Only change state if clicked on new tab
		if( m_SelectedTabIndex != tabIndex )
		{
			SelectTab(tabIndex);
		}
    }
	
	/// <summary>
	/// Order matters. A reward snap comes first, and the default-id snap is skipped if one was
	/// made. The item matching the default id is still tapped. With no default id, the last snap
	/// always goes to index 0. Example: reward at index 2 with default "x" snaps to 2 and then taps
	/// "x"; reward at 2 with no default snaps to 2, then to 0.
	/// </summary>
	protected virtual void RepositionScrollerItems()
	{
		int rewardDepIndex = GetRewardIndex();
		if (rewardDepIndex != -1)
		{
			//Do Reward snap if reward is selected as dependency
			m_TrayDataController.ScrollItemController.SnapToItem(rewardDepIndex);
		}
		
		if (m_DefaultSelectionId != string.Empty)
		{
			if (rewardDepIndex == -1)
			{
				//Do not do normal snap if a reward snap was already made
				m_TrayDataController.ScrollItemController.SnapToItem(m_DefaultSelectionId);
			}
			
			//Do Step dependency snap if this is set as a dependency
			foreach (GameObject go in m_TrayDataController.ScrollItemController.ItemContainers)
			{
				ItemContainer itemContainer = go.GetComponent<ItemContainer>();
				
				if (itemContainer.m_ItemId == m_DefaultSelectionId)
				{
					OnItemTouchTap(itemContainer);
				}
			}
		}
		else
		{
			//Do normal snap
			m_TrayDataController.ScrollItemController.SnapToItem(0);
		}
	}
	
	/// <summary>
	/// Returns the first index whose item is a reward, is not yet earned, and belongs to the
	/// current achievement. Returns -1 if there is no current achievement or no such item.
	/// </summary>
	protected virtual int GetRewardIndex()
	{
		List<ScrollDataItem> items = m_TrayDataController.ScrollItemController.ScrollData.m_ComponentList;
		
		Achievement currentAchievement = StepManager.Instance.GameFlow.CurrentAchievement;

		for (int i = 0; i < items.Count; i++)
		{
			bool isReward = AchievementManager.Instance.IsReward(items[i].m_ItemId);
			if (isReward && !AchievementManager.Instance.IsRewardEarned(items[i].m_ItemId))
			{
				bool isAchievementReward = currentAchievement!=null && AchievementManager.Instance.IsRewardOfAchievement(items[i].m_ItemId, currentAchievement.Name);
				if (isAchievementReward)
				{
					return i;
				}
			}
		}
		return -1;
	}
	#endregion
}
