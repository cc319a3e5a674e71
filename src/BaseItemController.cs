using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the items of a ScrollData in item containers and turns the touches on them into events
/// for its observers (an ItemManager): the container whose touch state changed, the
/// ScrollTouchController while the list is dragged, and ScrollEvents (scroll started, item
/// snapped, item selected). By default container i shows data item i.
/// </summary>
public class BaseItemController : SubjectObserver
{
	public enum eScrollEvent
	{
		SCROLL_STARTED,
		ITEM_SNAP,
		SCROLL_SELECT_ITEM
	}

	/// <summary>
	/// What a controller tells its observers about the list itself.
	/// </summary>
	public class ScrollEvent
	{
		public eScrollEvent m_Event;
		public ScrollDataItem m_DataItem;

		public ScrollEvent(eScrollEvent scrollEvent, ScrollDataItem dataItem)
		{
			m_Event = scrollEvent;
			m_DataItem = dataItem;
		}
	}

	#region Serialized Fields
	[SerializeField]
	protected ScrollData m_ScrollData;

	/// <summary>
	/// Number of containers made for the list (fewer when the data has fewer items).
	/// </summary>
	[SerializeField]
	protected int m_NbItemContainers = 5;

	/// <summary>
	/// Size of the box collider of a container made by the controller.
	/// </summary>
	[SerializeField]
	protected Vector3 m_ItemContainerSize = Vector3.one;

	/// <summary>
	/// Whether the items of containers made by the controller can be dragged out.
	/// </summary>
	[SerializeField]
	protected bool m_ItemsDraggable = false;

	/// <summary>
	/// Camera the containers take their touches through; when none, the one rendering their layer.
	/// </summary>
	[SerializeField]
	protected Camera m_Camera;
	#endregion

	#region Members
	protected List<GameObject> m_ItemContainers = new List<GameObject>();
	protected int m_SelectedIndex = 0;
	protected ItemContainer m_TouchedItemContainer;
	protected bool m_IsTouching = false;
	#endregion

	#region Properties
	public List<GameObject> ItemContainers { get { return m_ItemContainers; } }

	public ScrollData ScrollData
	{
		get { return m_ScrollData; }
		set { m_ScrollData = value; }
	}
	#endregion

	#region Mono Methods
	protected virtual void Awake()
	{
		if (m_ItemContainers == null)
		{
			m_ItemContainers = new List<GameObject>();
		}
	}
	#endregion

	#region Observer
	/// <summary>
	/// Turns a container's touch state into the matching OnItemContainerTouch call.
	/// </summary>
	public virtual void HandleItemContainerTouchEvents(ItemContainer itemContainer, object args)
	{
		if (!(args is ItemContainer.TouchStates))
		{
			return;
		}

		switch ((ItemContainer.TouchStates)args)
		{
		case ItemContainer.TouchStates.TouchBegin:
			OnItemContainerTouchStart(itemContainer);
			break;
		case ItemContainer.TouchStates.TouchMove:
			OnItemContainerTouchMoved(itemContainer);
			break;
		case ItemContainer.TouchStates.TouchEnd:
		case ItemContainer.TouchStates.TouchCancel:
			OnItemContainerTouchEnd(itemContainer);
			break;
		}
	}
	#endregion

	#region Item Container Touches
	protected virtual void OnItemContainerTouchStart(ItemContainer itemContainer)
	{
		m_TouchedItemContainer = itemContainer;
	}

	protected virtual void OnItemContainerTouchMoved(ItemContainer itemContainer)
	{
		m_TouchedItemContainer = itemContainer;
	}

	protected virtual void OnItemContainerTouchEnd(ItemContainer itemContainer)
	{
		if (m_TouchedItemContainer == itemContainer)
		{
			m_TouchedItemContainer = null;
		}
	}
	#endregion

	#region Scroll Touches (from the ScrollTouchController)
	/// <summary>
	/// A touch began on the scroll area; it is taken when there is something to show.
	/// </summary>
	public virtual bool OnTouchStart(ScrollTouchController touchCtrl)
	{
		m_IsTouching = m_ScrollData != null && m_ScrollData.m_ComponentList.Count > 0;
		return m_IsTouching;
	}

	public virtual void OnTouchMoved(ScrollTouchController touchCtrl)
	{
		m_IsTouching = true;
	}

	public virtual void OnTouchEnd(ScrollTouchController touchCtrl)
	{
		m_IsTouching = false;
	}
	#endregion

	#region Selection
	/// <summary>
	/// The selected data item, or null when there is none.
	/// </summary>
	public virtual ScrollDataItem GetSelectedComponent()
	{
		if (m_ScrollData == null || m_SelectedIndex < 0 || m_SelectedIndex >= m_ScrollData.m_ComponentList.Count)
		{
			return null;
		}
		return m_ScrollData.m_ComponentList[m_SelectedIndex];
	}

	/// <summary>
	/// Selects the data item at this index and tells the observers.
	/// </summary>
	public virtual void SnapToItem(int index)
	{
		if (m_ScrollData == null || index < 0 || index >= m_ScrollData.m_ComponentList.Count)
		{
			Debug.LogWarning("SnapToItem: no item at index " + index);
			return;
		}
		m_SelectedIndex = index;
		NotifyObservers(new ScrollEvent(eScrollEvent.SCROLL_SELECT_ITEM, m_ScrollData.m_ComponentList[index]));
	}

	public virtual void SnapToItem(string name)
	{
		int index = (m_ScrollData != null) ? m_ScrollData.GetIndex(name) : -1;
		if (index == -1)
		{
			Debug.LogWarning("SnapToItem: no item named " + name);
			return;
		}
		SnapToItem(index);
	}

	public int GetItemIndexByItemId(string itemId)
	{
		return (m_ScrollData != null) ? m_ScrollData.GetIndex(itemId) : -1;
	}
	#endregion

	#region Containers
	/// <summary>
	/// Gives every shown item back to its data item (hidden) and empties the containers.
	/// </summary>
	public virtual void ClearScrollController()
	{
		foreach (GameObject containerObject in m_ItemContainers)
		{
			if (containerObject == null)
			{
				continue;
			}
			ItemContainer itemContainer = containerObject.GetComponent<ItemContainer>();
			if (itemContainer != null && itemContainer.ScrollDataItem != null)
			{
				ReturnDisplay(itemContainer.ScrollDataItem);
				itemContainer.ScrollDataItem = null;
				itemContainer.m_ItemId = string.Empty;
			}
		}
	}

	/// <summary>
	/// Container i shows data item startIndex + i, when there is one.
	/// </summary>
	public virtual void UpdateAllContainerImages(int startIndex = 0)
	{
		for (int i = 0; i < m_ItemContainers.Count; i++)
		{
			ShowDataInContainer(i, startIndex + i);
		}
	}

	/// <summary>
	/// Container index shows data item index.
	/// </summary>
	public virtual void UpdateContainerImage(int index)
	{
		ShowDataInContainer(index, index);
	}

	/// <summary>
	/// Moves the data item's display into the container, centred, after giving back the item the
	/// container showed before.
	/// </summary>
	protected void ShowDataInContainer(int containerIndex, int dataIndex)
	{
		if (m_ScrollData == null || containerIndex < 0 || containerIndex >= m_ItemContainers.Count
		    || dataIndex < 0 || dataIndex >= m_ScrollData.m_ComponentList.Count || m_ItemContainers[containerIndex] == null)
		{
			return;
		}

		ItemContainer itemContainer = m_ItemContainers[containerIndex].GetComponent<ItemContainer>();
		ScrollDataItem dataItem = m_ScrollData.m_ComponentList[dataIndex];
		if (itemContainer == null || dataItem == null)
		{
			return;
		}

		if (itemContainer.ScrollDataItem != null && itemContainer.ScrollDataItem != dataItem)
		{
			ReturnDisplay(itemContainer.ScrollDataItem);
		}

		// An item is shown in one container at a time.
		foreach (GameObject otherObject in m_ItemContainers)
		{
			ItemContainer other = (otherObject != null) ? otherObject.GetComponent<ItemContainer>() : null;
			if (other != null && other != itemContainer && other.ScrollDataItem == dataItem)
			{
				other.ScrollDataItem = null;
				other.m_ItemId = string.Empty;
			}
		}

		GameObject display = dataItem.DisplayObject;
		display.SetActive(true);
		display.transform.parent = itemContainer.transform;
		display.transform.localPosition = Vector3.zero;

		itemContainer.m_ItemId = dataItem.ItemId;
		itemContainer.ScrollDataItem = dataItem;
		itemContainer.ScrollController = this;
	}

	/// <summary>
	/// Puts a shown item's display back under its data item (or the data), hidden.
	/// </summary>
	protected void ReturnDisplay(ScrollDataItem dataItem)
	{
		if (dataItem == null)
		{
			return;
		}
		if (dataItem.m_ToBeDisplayed != null)
		{
			dataItem.m_ToBeDisplayed.transform.parent = dataItem.transform;
			dataItem.m_ToBeDisplayed.SetActive(false);
		}
		else if (m_ScrollData != null)
		{
			dataItem.transform.parent = m_ScrollData.transform;
			dataItem.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Makes one container: a child with a box collider, a TouchableObject and an ItemContainer
	/// observed by this controller.
	/// </summary>
	protected virtual void CreateItemContainer(string itemContainerName)
	{
		GameObject containerObject = new GameObject(itemContainerName);
		containerObject.transform.parent = transform;
		containerObject.transform.localPosition = Vector3.zero;
		containerObject.layer = gameObject.layer;

		BoxCollider boxCollider = containerObject.AddComponent<BoxCollider>();
		boxCollider.size = m_ItemContainerSize;

		TouchableObject touchableObject = containerObject.AddComponent<TouchableObject>();
		touchableObject.IsDraggable = m_ItemsDraggable;
		if (m_Camera != null)
		{
			touchableObject.Camera = m_Camera;
		}

		ItemContainer itemContainer = containerObject.AddComponent<ItemContainer>();
		itemContainer.ScrollController = this;
		itemContainer.RegisterObserver(this);

		m_ItemContainers.Add(containerObject);
	}

	protected virtual void CreateItemContainers()
	{
		for (int i = m_ItemContainers.Count; i < m_NbItemContainers; i++)
		{
			CreateItemContainer("ItemContainer_" + i);
		}
	}

	/// <summary>
	/// Makes or removes containers until there are as many as asked, or by default
	/// m_NbItemContainers but no more than the data has items.
	/// </summary>
	protected virtual void AdjustNbItemContainer(int newNbItemContainerAmount = -1)
	{
		int dataCount = (m_ScrollData != null) ? m_ScrollData.m_ComponentList.Count : 0;
		int target = (newNbItemContainerAmount >= 0) ? newNbItemContainerAmount : Mathf.Min(m_NbItemContainers, dataCount);

		while (m_ItemContainers.Count < target)
		{
			CreateItemContainer("ItemContainer_" + m_ItemContainers.Count);
		}
		while (m_ItemContainers.Count > target)
		{
			GameObject last = m_ItemContainers[m_ItemContainers.Count - 1];
			m_ItemContainers.RemoveAt(m_ItemContainers.Count - 1);
			if (last != null)
			{
				ItemContainer itemContainer = last.GetComponent<ItemContainer>();
				if (itemContainer != null && itemContainer.ScrollDataItem != null)
				{
					ReturnDisplay(itemContainer.ScrollDataItem);
				}
				Destroy(last);
			}
		}
	}

	/// <summary>
	/// Takes the container's item out of the data, destroys it and refreshes the containers.
	/// </summary>
	protected virtual void RemoveScrollDataItem(ItemContainer itemContainer)
	{
		if (m_ScrollData == null || itemContainer == null || itemContainer.ScrollDataItem == null)
		{
			return;
		}
		ScrollDataItem dataItem = itemContainer.ScrollDataItem;
		m_ScrollData.m_ComponentList.Remove(dataItem);
		itemContainer.ScrollDataItem = null;
		itemContainer.m_ItemId = string.Empty;
		if (dataItem.m_ToBeDisplayed != null)
		{
			Destroy(dataItem.m_ToBeDisplayed);
		}
		Destroy(dataItem.gameObject);
		UpdateAllContainerImages();
	}
	#endregion
}
