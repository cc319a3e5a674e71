using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The items a scroller shows, in order: by default the active ScrollDataItems among this
/// object's children, listed when the data is first initialized.
/// </summary>
public class ScrollData : MonoBehaviour
{
	#region Members
	public List<ScrollDataItem> m_ComponentList = new List<ScrollDataItem>();
	protected bool m_IsInitialized = false;
	#endregion

	#region Properties
	public List<ScrollDataItem> ComponentList { get { return m_ComponentList; } }
	#endregion

	#region Mono Methods
	protected virtual void Awake()
	{
		Initialization(false);
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Lists the items the first time, or again when reset is true.
	/// </summary>
	public virtual void Initialization(bool reset)
	{
		if (!m_IsInitialized || reset)
		{
			RefreshComponentList();
			m_IsInitialized = true;
		}
	}

	/// <summary>
	/// Lists the active ScrollDataItems among the children, in hierarchy order.
	/// </summary>
	public virtual void RefreshComponentList()
	{
		m_ComponentList.Clear();
		foreach (ScrollDataItem dataItem in GetComponentsInChildren<ScrollDataItem>(false))
		{
			m_ComponentList.Add(dataItem);
		}
	}

	/// <summary>
	/// Index of the first item with this id, or -1.
	/// </summary>
	public int GetIndex(string itemId)
	{
		for (int i = 0; i < m_ComponentList.Count; i++)
		{
			if (m_ComponentList[i] != null && m_ComponentList[i].ItemId == itemId)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// The first item with this id, or null.
	/// </summary>
	public ScrollDataItem GetScrollDataItemItemByItemId(string itemId)
	{
		int index = GetIndex(itemId);
		return (index >= 0) ? m_ComponentList[index] : null;
	}
	#endregion
}
