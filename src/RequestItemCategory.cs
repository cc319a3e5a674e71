/*
 * Builds a pool of request items for one category from an XML element and hands them out at random
 * without repeats. The constructor reads attributes first, because LoadCategoryElements picks its
 * source from the icon or prefab path they set. That source is either sprite names from an atlas
 * resource minus Ignore entries, or Item elements for prefabs; in both cases names
 * ActiveItemManager reports inactive are dropped. Each name becomes a RequestItemData with its
 * lock state. InitializeForRequest sorts names into locked and unlocked lists, and the draw
 * methods remove each name they pick, so calling InitializeForRequest again refills the pool.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security;
using TelraTia.Extensions;
using System;
using System.Linq;

public class RequestItemCategory
{
	protected const string DEFAULT_SPRITE_COLLECTION_RESOURCES_PATH = "SpriteAtlases/Tray/Icons/";
	protected const string DEFAULT_PREFAB_PATH = "Prefabs/Requests/Icons/";
	protected const string ITEM_CATEGORY_TYPE_TAG = "type";
	protected const string ITEM_CATEGORY_UNIQUE_ATTRIBUTE = "unique";
	protected const string ITEM_CATEGORY_USE_DEFAULT_PATH_ATTRIBUTE = "useDefaultPathPrefix";
	protected const string ITEM_CATEGORY_IGNORE_ELEMENT = "Ignore";
	protected const string NAME_ATTRIBUTE = "name";
	protected const string ICON_PATH_ATTRIBUTE = "iconPath";
	protected const string PREFAB_PATH_ATTRIBUTE = "prefabPath";
	protected const string CATEGORY_PREFAB_ITEM_ELEMENT = "Item";
	
	protected List<RequestItemData> m_Items = new List<RequestItemData>();
	/// <summary>
	/// Name lists that draws are taken from; they are filled only by InitializeForRequest and
	/// shrink as items are drawn, so they stay empty until that call.
	/// </summary>
	protected List<string> m_LockedItems = new List<string>();
	protected List<string> m_UnlockedItems = new List<string>();
	protected string m_IconPath;
	protected string m_Name;
	protected bool m_IsUnique;
	protected string m_Category;
	protected string m_PrefabPath = string.Empty;
	protected bool m_UsesPrefabs;
	protected bool m_UseDefaultPathPrefix = true;
	
	
	
	public RequestItemCategory(SecurityElement categoryElement)
	{
		LoadCategoryAttributes(categoryElement);
		LoadCategoryElements(categoryElement);
	}
	
	
	
	public string Name
	{
		get{return ( m_Name );}
	}
	
	public string ItemPath
	{
		get{return (m_UsesPrefabs ? m_PrefabPath : m_IconPath);}
	}
	
	public bool UsesPrefabs
	{
		get{return ( m_UsesPrefabs );}
	}
	
	public bool IsUnique
	{
		get{return ( m_IsUnique );}
	}
	
	public int LockedItemCount
	{
		get{return ( m_LockedItems.Count() );}
	}
	
	public int UnlockedItemCount
	{
		get{return ( m_UnlockedItems.Count() );}
	}
	
	public string Category
	{
		get{return ( m_Category );}
	}

	public bool UseDefaultPath
	{
		get{ return (m_UseDefaultPathPrefix); }
		set{ m_UseDefaultPathPrefix = value; }
	}

	public List<string> UnlockedItems
	{
		get{ return (m_UnlockedItems); }
		set{ m_UnlockedItems = value; }
	}
	
	
	
	public void Reset()
	{
	}
	
	/// <summary>
	/// Only refreshes each item's flag; the locked and unlocked name lists keep their old split
	/// until InitializeForRequest runs again.
	/// </summary>
	public void UpdateLockInfo()
	{
		m_Items.ForEach(delegate(RequestItemData item) {
			item.UpdateLockedStatus();
		});
	}
	
	public void InitializeForRequest()
	{
		m_UnlockedItems = new List<string>();
		m_LockedItems = new List<string>();
		
		foreach (RequestItemData item in m_Items)
		{
			if (item.IsItemLocked)
			{
				m_LockedItems.Add(item.ItemName);
			}
			else
			{
				m_UnlockedItems.Add(item.ItemName);
			}
		}
	}
	
	/// <summary>
	/// Asking for a locked item tries the locked list first and falls back to an unlocked one if
	/// none is returned. For example, with the locked list empty and unlocked ["a","b"], it returns
	/// "a" or "b". Returns null once both lists are drawn out.
	/// </summary>
	public RequestItemData GetRandomItem(bool lockedItem)
	{
		RequestItemData item = null;
		if (lockedItem)
		{
			item = GetLockedItem();
		}
		if (item == null)
		{
			item = GetUnlockedItem();
			if (item != null)
			{
				m_UnlockedItems.Remove(item.ItemName);
			}
		}
		else
		{
			m_LockedItems.Remove(item.ItemName);
		}
		return item;
	}
	
	public RequestItemData GetLockedItem()
	{
		if (m_LockedItems.Count > 0)
		{
			// UnityEngine.Random.Range with ints excludes the upper bound, so with 3 names the
			// index is 0, 1 or 2.
			string randomItemName = m_LockedItems[UnityEngine.Random.Range(0, m_LockedItems.Count)];
			m_LockedItems.Remove(randomItemName);
			// Returns null if the name is not among the loaded items.
			return m_Items.Find(delegate(RequestItemData requestItemData){return requestItemData.ItemName == randomItemName;});
		}
		return null;
	}
	
	public RequestItemData GetUnlockedItem()
	{
		if (m_UnlockedItems.Count > 0)
		{
			string randomItemName = m_UnlockedItems[UnityEngine.Random.Range(0, m_UnlockedItems.Count)];
			m_UnlockedItems.Remove(randomItemName);
			return m_Items.Find(delegate(RequestItemData requestItemData){return requestItemData.ItemName == randomItemName;});
		}
		return null;
	}
	
	
	protected virtual void LoadCategoryAttributes(SecurityElement categoryElement)
	{
		// With no attributes at all, the name and icon path stay null, the prefab path stays
		// empty, and the category ends up with no items plus an error log.
		if (categoryElement.Attributes != null)
		{
			//get broad data;
			m_Name = categoryElement.Attribute(NAME_ATTRIBUTE);
			
			if (categoryElement.Attributes.ContainsKey(ICON_PATH_ATTRIBUTE))
			{
				m_IconPath = categoryElement.Attribute(ICON_PATH_ATTRIBUTE);
			}
			if (categoryElement.Attributes.ContainsKey(PREFAB_PATH_ATTRIBUTE))
			{
				m_PrefabPath = categoryElement.Attribute(PREFAB_PATH_ATTRIBUTE);
			}
			if (categoryElement.Attributes.ContainsKey(ITEM_CATEGORY_UNIQUE_ATTRIBUTE))
			{
				// bool.Parse throws on anything but true/false text, so a malformed unique or
				// useDefaultPathPrefix attribute stops construction.
				m_IsUnique = bool.Parse(categoryElement.Attribute(ITEM_CATEGORY_UNIQUE_ATTRIBUTE));
			}
			if (categoryElement.Attributes.ContainsKey(ITEM_CATEGORY_TYPE_TAG))
			{
				m_Category = categoryElement.Attribute(ITEM_CATEGORY_TYPE_TAG);
			}
			if (categoryElement.Attributes.ContainsKey(ITEM_CATEGORY_USE_DEFAULT_PATH_ATTRIBUTE))
			{
				m_UseDefaultPathPrefix = bool.Parse(categoryElement.Attribute(ITEM_CATEGORY_USE_DEFAULT_PATH_ATTRIBUTE));
			}
		}
	}
	
	protected virtual void LoadCategoryElements(SecurityElement categoryElement)
	{
		List<string> itemNames = new List<string>();
		
		// An icon path wins when both paths are given; only the prefab branch sets UsesPrefabs.
		if (!string.IsNullOrEmpty(m_IconPath))
		{
			List<string> ignoredItems = RetrieveIgnoredItemList(categoryElement);
			itemNames = RetrieveItemListFromAtlas(ignoredItems);
		}
		else if (!string.IsNullOrEmpty(m_PrefabPath))
		{
			// For example, prefabPath "Fruit" becomes "Prefabs/Requests/Icons/Fruit"; with the
			// prefix turned off, combining with an empty string keeps "Fruit" unchanged.
			string pathPrefix = m_UseDefaultPathPrefix ? DEFAULT_PREFAB_PATH : string.Empty;
			m_PrefabPath = Path.Combine(pathPrefix, m_PrefabPath);
			itemNames = RetrievePrefabItemList(categoryElement);
			m_UsesPrefabs = true;
		}
		else
		{
			UnityEngine.Debug.LogError("You need to provide the icon path of the prefab path for each request item category");
		}
		
		itemNames.ForEach(delegate(string item) {
			// Lock state here comes only from LockableItem; the reward check is added later by
			// RequestItemData.UpdateLockedStatus.
			m_Items.Add(new RequestItemData(item, !LockableItem.IsItemUnlocked(item), true));
		});
	}
	
	protected virtual List<string> RetrieveIgnoredItemList(SecurityElement categoryElement)
	{
		List<string> ignoredItems = new List<string>();
		
		// Collects names from Ignore elements, skipping ones without a name attribute. Only the
		// atlas branch applies this list.
		IList elementsByTagName = categoryElement.GetElementsByTagName(ITEM_CATEGORY_IGNORE_ELEMENT);
		if (elementsByTagName != null)
		{
			foreach (SecurityElement element in elementsByTagName)
			{
				if (element.Attributes != null && element.Attributes.ContainsKey(NAME_ATTRIBUTE))
				{
					ignoredItems.Add(element.Attribute(NAME_ATTRIBUTE));
				}
			}
		}
		
		return (ignoredItems);
	}
	
	protected virtual List<string> RetrievePrefabItemList(SecurityElement categoryElement)
	{
		List<string> itemNames = new List<string>();
		
		IList elementsByTagName = categoryElement.GetElementsByTagName(CATEGORY_PREFAB_ITEM_ELEMENT);
		if (elementsByTagName != null)
		{
			foreach (SecurityElement element in elementsByTagName)
			{
				if (element.Attributes != null && element.Attributes.ContainsKey(NAME_ATTRIBUTE))
				{
					string itemName = element.Attribute(NAME_ATTRIBUTE);
					// Inactive items are left out of the category entirely, not merely locked.
					if (ActiveItemManager.Instance.IsInactive(itemName))
					{
						continue;
					}
					itemNames.Add(itemName);
				}
			}
		}
		
		return (itemNames);
	}
	
	protected virtual List<string> RetrieveItemListFromAtlas(List<string> ignoredItems)
	{
		List<string> itemNames = new List<string>();
		
		string pathPrefix = m_UseDefaultPathPrefix ? DEFAULT_SPRITE_COLLECTION_RESOURCES_PATH : string.Empty;
		// Overwrites m_IconPath with the prefixed path, so ItemPath reports the full resource path
		// afterwards.
		m_IconPath = Path.Combine(pathPrefix, m_IconPath);
		BudgeSpriteAtlasData spriteCollectionAtlasData = UnityEngine.Resources.Load(m_IconPath, typeof(BudgeSpriteAtlasData)) as BudgeSpriteAtlasData;
		// A missing or wrongly typed resource gives null from the as cast and leaves the category
		// with no items, without logging.
		if (spriteCollectionAtlasData != null)
		{
			foreach (SpriteData data in spriteCollectionAtlasData.SpriteDataList)
			{
				string key = data.name;
				if (ActiveItemManager.Instance.IsInactive(key) || ignoredItems.Contains(key))
				{
					continue;
				}
				itemNames.Add(key);
			}
		}
		
		return (itemNames);
	}
}
