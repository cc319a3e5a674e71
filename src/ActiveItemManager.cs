using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Knows which items are switched off for this build: request categories skip them when they list
/// the items a request can ask for. The inactive item names are the "InactiveItems" list of the
/// configuration.
/// </summary>
public class ActiveItemManager : MonoBehaviour
{
	#region Constants
	private const string INACTIVE_ITEMS_CONFIG_KEY = "InactiveItems";
	#endregion

	#region Private fields
	private readonly HashSet<string> m_InactiveItems = new HashSet<string>();
	#endregion

	#region Singleton
	private static ActiveItemManager m_Instance = null;

	public static bool IsInstanceNull
	{
		get { return m_Instance == null; }
	}

	/// <summary>
	/// Created with its own GameObject on first use; the inactive items are read then.
	/// </summary>
	public static ActiveItemManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				// Adding the component runs Awake, which sets m_Instance.
				new GameObject("ActiveItemManager", typeof(ActiveItemManager));
			}

			return m_Instance;
		}
	}
	#endregion

	#region MonoBehaviour methods
	protected void Awake()
	{
		if (IsInstanceNull)
		{
			m_Instance = this;
			DontDestroyOnLoad(gameObject);
			LoadInactiveItems();
		}
		else
		{
			Debug.Log("There is already an instance of ActiveItemManager in your scene, you might want to clean it up!");
			Destroy(gameObject);
		}
	}

	protected void OnDestroy()
	{
		if (m_Instance == this)
		{
			m_Instance = null;
		}
	}
	#endregion

	#region Public methods
	/// <summary>
	/// True when the item is switched off.
	/// </summary>
	public bool IsInactive(string itemName)
	{
		return itemName != null && m_InactiveItems.Contains(itemName);
	}
	#endregion

	#region Private methods
	private void LoadInactiveItems()
	{
		ArrayList inactiveItems = ConfigurationManager.Instance.GetObjectValue(INACTIVE_ITEMS_CONFIG_KEY, null) as ArrayList;
		if (inactiveItems == null)
		{
			return;
		}

		foreach (object item in inactiveItems)
		{
			if (item is string)
			{
				m_InactiveItems.Add((string)item);
			}
		}
	}
	#endregion
}
