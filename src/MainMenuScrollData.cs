/*
 * Builds the main menu's item list from the active child items and refreshes lock state on the
 * character selection items.
 */
using UnityEngine;

public class MainMenuScrollData : ScrollData
{
	public override void RefreshComponentList()
	{
		m_ComponentList.Clear();

		ScrollDataItem[] dataItems = GetComponentsInChildren<ScrollDataItem>(false);
		foreach(ScrollDataItem dataItem in dataItems)
		{
			// The item with this id is listed only while the gallery holds at least one item;
			// otherwise its object is deactivated.
			if(dataItem != null && dataItem.ItemId.CompareTo("Ghoullery") == 0)
			{
				if(GalleryItemManager.Instance.GalleryItems.Count > 0)
				{
					m_ComponentList.Add(dataItem);
				}
				else
				{
					dataItem.gameObject.SetActive(false);
				}
			}
			else
			{
				m_ComponentList.Add(dataItem);
			}
		}
	}

	/// <summary>
	/// Only character selection items that also carry a MainMenuLockableItem are refreshed.
	/// </summary>
	public void RefreshLockState()
	{
		ScrollDataItem[] dataItems = GetComponentsInChildren<ScrollDataItem>(false);
		foreach(ScrollDataItem dataItem in dataItems)
		{
			if(dataItem is GhoulSelectionScrollDataItem)
			{
				MainMenuLockableItem otherItem = dataItem.GetComponent<MainMenuLockableItem>();
				if (otherItem != null)
				{
					otherItem.RefreshLock();
				}
			}
		}
	}
}
