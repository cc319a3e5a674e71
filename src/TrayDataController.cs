using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds a tray's items: builds the ScrollDataItems of the selected tab from the tray data and
/// hands them to the tray's scroller, and highlights, pulses, recolours and clips them.
/// An item is built from its prefab (Prefabs/GameScene/Tray/Items/&lt;prefab or id&gt;) when there
/// is one, else as a new object with the tab's item type; either way it then reads its data.
/// </summary>
public class TrayDataController : MonoBehaviour
{
	#region Consts
	public const string ITEM_PREFAB_PATH = "Prefabs/GameScene/Tray/Items/";
	protected const float DEFAULT_AUTO_SCROLL_SPEED = 2000f;
	#endregion

	#region Serialized Fields
	[SerializeField]
	protected ScrollItemController m_ScrollItemController;

	[SerializeField]
	protected ScrollTouchController m_ScrollTouchController;

	/// <summary>
	/// Parent of the built items; made as a child when not set.
	/// </summary>
	[SerializeField]
	protected ScrollData m_ScrollData;

	[SerializeField]
	protected float m_AutoScrollSpeed = DEFAULT_AUTO_SCROLL_SPEED;
	#endregion

	#region Members
	protected List<StepScrollData> m_StepScrollDatas = new List<StepScrollData>();
	protected List<ScrollDataItem> m_CreatedItems = new List<ScrollDataItem>();
	#endregion

	#region Properties
	public ScrollData ScrollData { get { return m_ScrollData; } }
	public ScrollItemController ScrollItemController { get { return m_ScrollItemController; } }
	public ScrollTouchController ScrollTouchController { get { return m_ScrollTouchController; } }
	#endregion

	#region Tray Data
	/// <summary>
	/// Keeps the tabs in key order and shows the first one.
	/// </summary>
	public virtual void InitTrayData(SortedDictionary<string, StepScrollData> scrollDatas)
	{
		m_StepScrollDatas = new List<StepScrollData>(scrollDatas.Values);
		if (m_StepScrollDatas.Count > 0)
		{
			SetScrollData(0);
		}
	}

	/// <summary>
	/// Replaces the items with those of the tab and lays the scroller out from the first one.
	/// </summary>
	public virtual void SetScrollData(int tabIndex)
	{
		if (tabIndex < 0 || tabIndex >= m_StepScrollDatas.Count)
		{
			Debug.LogWarning("SetScrollData: no tab " + tabIndex);
			return;
		}

		if (m_ScrollData == null)
		{
			GameObject scrollDataObject = new GameObject("ScrollData");
			scrollDataObject.transform.parent = transform;
			scrollDataObject.transform.localPosition = Vector3.zero;
			m_ScrollData = scrollDataObject.AddComponent<ScrollData>();
		}

		if (m_ScrollItemController != null)
		{
			m_ScrollItemController.ClearScrollController();
		}
		DestroyCreatedItems();

		StepScrollData stepScrollData = m_StepScrollDatas[tabIndex];
		m_ScrollData.m_ComponentList.Clear();
		foreach (StepScrollData.ScrollItemData itemData in stepScrollData.ScrollItems)
		{
			ScrollDataItem item = CreateItem(stepScrollData, itemData);
			if (item != null)
			{
				m_CreatedItems.Add(item);
				m_ScrollData.m_ComponentList.Add(item);
			}
		}

		if (m_ScrollItemController != null)
		{
			m_ScrollItemController.ScrollData = m_ScrollData;
			m_ScrollItemController.ResetScrollController();
		}
	}

	protected virtual ScrollDataItem CreateItem(StepScrollData stepScrollData, StepScrollData.ScrollItemData itemData)
	{
		ScrollDataItem item = null;
		string prefabName = string.IsNullOrEmpty(itemData.m_PrefabName) ? itemData.m_ItemId : itemData.m_PrefabName;
		GameObject prefab = Resources.Load(ITEM_PREFAB_PATH + prefabName) as GameObject;
		if (prefab != null)
		{
			GameObject itemObject = Instantiate(prefab);
			item = itemObject.GetComponent<ScrollDataItem>();
			if (item == null)
			{
				Debug.LogError("Tray item prefab has no ScrollDataItem: " + prefabName);
				Destroy(itemObject);
				return null;
			}
		}
		else
		{
			Type itemType = string.IsNullOrEmpty(stepScrollData.ItemType) ? typeof(ScrollDataItem) : Type.GetType(stepScrollData.ItemType);
			if (itemType == null || !typeof(ScrollDataItem).IsAssignableFrom(itemType))
			{
				Debug.LogError("Unknown tray item type: " + stepScrollData.ItemType);
				return null;
			}
			item = (ScrollDataItem)new GameObject(itemData.m_ItemId).AddComponent(itemType);
		}

		item.name = itemData.m_ItemId;
		item.transform.parent = m_ScrollData.transform;
		item.transform.localPosition = Vector3.zero;
		item.LoadData(itemData);
		return item;
	}

	protected void DestroyCreatedItems()
	{
		foreach (ScrollDataItem item in m_CreatedItems)
		{
			if (item != null)
			{
				if (item.m_ToBeDisplayed != null)
				{
					Destroy(item.m_ToBeDisplayed);
				}
				Destroy(item.gameObject);
			}
		}
		m_CreatedItems.Clear();
	}

	/// <summary>
	/// Puts the item first in the list and lays the scroller out again.
	/// </summary>
	public virtual void SetTopItem(string itemID)
	{
		if (m_ScrollData == null)
		{
			return;
		}
		int index = m_ScrollData.GetIndex(itemID);
		if (index <= 0)
		{
			return;
		}
		ScrollDataItem item = m_ScrollData.m_ComponentList[index];
		m_ScrollData.m_ComponentList.RemoveAt(index);
		m_ScrollData.m_ComponentList.Insert(0, item);
		if (m_ScrollItemController != null)
		{
			m_ScrollItemController.ResetScrollController();
		}
	}
	#endregion

	#region Selection and Highlight
	/// <summary>
	/// The item becomes the scroller's selected one, and a hint pulse on it ends with the pulse
	/// under way.
	/// </summary>
	public virtual void OnItemSelected(string itemID)
	{
		if (m_ScrollItemController != null)
		{
			m_ScrollItemController.SelectItem(itemID);
		}
		StopPulsingItem(itemID, false);
	}

	/// <summary>
	/// Highlights this item only.
	/// </summary>
	public virtual void HighlightItem(string itemID)
	{
		foreach (ScrollDataItem item in Items)
		{
			item.ItemIsHighlighted = (item.ItemId == itemID);
		}
	}

	public virtual void UnhighlightItem()
	{
		foreach (ScrollDataItem item in Items)
		{
			item.ItemIsHighlighted = false;
		}
	}

	protected IEnumerable<ScrollDataItem> Items
	{
		get
		{
			if (m_ScrollData == null)
			{
				yield break;
			}
			foreach (ScrollDataItem item in m_ScrollData.m_ComponentList.ToArray())
			{
				if (item != null)
				{
					yield return item;
				}
			}
		}
	}
	#endregion

	#region Pulse
	/// <summary>
	/// Pulses the item, once or until stopped, after stopping the other pulses when asked.
	/// </summary>
	public virtual void PulseItem(string itemID, bool stopOtherPulses, bool pulseOnce)
	{
		if (stopOtherPulses)
		{
			foreach (ScrollDataItem item in Items)
			{
				if (item.ItemId != itemID)
				{
					item.StopPulse(true);
				}
			}
		}

		ScrollDataItem pulsingItem = (m_ScrollData != null) ? m_ScrollData.GetScrollDataItemItemByItemId(itemID) : null;
		if (pulsingItem == null)
		{
			return;
		}
		if (pulseOnce)
		{
			pulsingItem.PulseOnce();
		}
		else
		{
			pulsingItem.StartPulse();
		}
	}

	public virtual void PulseRandomItem()
	{
		if (m_ScrollData == null || m_ScrollData.m_ComponentList.Count == 0)
		{
			return;
		}
		ScrollDataItem item = m_ScrollData.m_ComponentList[UnityEngine.Random.Range(0, m_ScrollData.m_ComponentList.Count)];
		if (item != null)
		{
			item.PulseOnce();
		}
	}

	/// <summary>
	/// Stops every pulse, at once or at the end of the pulse under way.
	/// </summary>
	public virtual void StopPulsingItems(bool immediate)
	{
		foreach (ScrollDataItem item in Items)
		{
			item.StopPulse(immediate);
		}
	}

	public virtual void StopPulsingItem(string itemID, bool immediate)
	{
		ScrollDataItem item = (m_ScrollData != null) ? m_ScrollData.GetScrollDataItemItemByItemId(itemID) : null;
		if (item != null)
		{
			item.StopPulse(immediate);
		}
	}
	#endregion

	#region Colors and Clipping
	/// <summary>
	/// Tints the items' colourable parts (all items, or only the highlighted one).
	/// </summary>
	public virtual void ChangeItemColors(Color color, bool highlightedOnly)
	{
		foreach (ScrollDataItem item in Items)
		{
			if (highlightedOnly && !item.ItemIsHighlighted)
			{
				continue;
			}
			foreach (ColorableSelection colorable in item.DisplayObject.GetComponentsInChildren<ColorableSelection>(true))
			{
				colorable.SetColor(color, null);
			}
		}
	}

	/// <summary>
	/// Clipped, the renderers of the object show only between the scroller's clipping points;
	/// unclipped (an item dragged out of the tray), they all show.
	/// </summary>
	public virtual void RefreshAssetClipping(GameObject asset, bool isClipped)
	{
		if (asset == null)
		{
			return;
		}
		foreach (Renderer assetRenderer in asset.GetComponentsInChildren<Renderer>(true))
		{
			assetRenderer.enabled = !isClipped || IsInsideClippingPoints(assetRenderer.bounds.center);
		}
	}

	protected bool IsInsideClippingPoints(Vector3 position)
	{
		if (m_ScrollItemController == null || m_ScrollItemController.BeginClippingPoint == null || m_ScrollItemController.EndClippingPoint == null)
		{
			return true;
		}
		float begin = m_ScrollItemController.Along(m_ScrollItemController.BeginClippingPoint.position);
		float end = m_ScrollItemController.Along(m_ScrollItemController.EndClippingPoint.position);
		float along = m_ScrollItemController.Along(position);
		return along >= Mathf.Min(begin, end) && along <= Mathf.Max(begin, end);
	}
	#endregion

	#region Auto Scroll
	/// <summary>
	/// Runs the list once all the way round, bringing the next items in, and back to the item it
	/// started on (a non-looping list stops at its last item).
	/// </summary>
	public virtual void AutoScroll360()
	{
		if (m_ScrollItemController == null || m_ScrollItemController.DataCount == 0)
		{
			return;
		}
		float distance = m_ScrollItemController.DataCount * m_ScrollItemController.ItemSpacing;
		// Against the data direction, so the next items come in.
		m_ScrollItemController.ScrollBy(-m_ScrollItemController.DataDirection * distance, m_AutoScrollSpeed);
	}
	#endregion
}
