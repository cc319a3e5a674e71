using System.Collections;
using System.Collections.Generic;
using System.Security;

/// <summary>
/// One tab of a tray, read from a ScrollData element of a step's tray:
/// &lt;ScrollData ID="..." itemType="..."&gt; holding one &lt;Item id="..." .../&gt; per tray item.
/// The item type names the ScrollDataItem class built for items that have no prefab; every
/// attribute of an item is kept for that item to read.
/// </summary>
public class StepScrollData
{
	#region Consts
	protected const string ID_ATTRIBUTE = "ID";
	protected const string ITEM_TYPE_ATTRIBUTE = "itemType";
	protected const string ITEM_TAG = "Item";
	public const string ITEM_ID_ATTRIBUTE = "id";
	public const string ITEM_PREFAB_ATTRIBUTE = "prefab";
	#endregion

	/// <summary>
	/// One tray item as the data describes it.
	/// </summary>
	public class ScrollItemData
	{
		public string m_ItemId = string.Empty;
		public string m_PrefabName = string.Empty;
		public Dictionary<string, string> m_Attributes = new Dictionary<string, string>();

		/// <summary>
		/// The attribute's value, or empty when the item does not set it.
		/// </summary>
		public string GetAttribute(string name)
		{
			string value;
			return m_Attributes.TryGetValue(name, out value) ? value : string.Empty;
		}
	}

	#region Members
	protected string m_ID = string.Empty;
	protected string m_ItemType = string.Empty;
	protected List<ScrollItemData> m_ScrollItems = new List<ScrollItemData>();
	#endregion

	#region Constructor
	public StepScrollData(SecurityElement scrollDataElement)
	{
		LoadScrollData(scrollDataElement);
	}
	#endregion

	#region Properties
	public string ID { get { return m_ID; } }
	public string ItemType { get { return m_ItemType; } }
	public List<ScrollItemData> ScrollItems { get { return m_ScrollItems; } }
	#endregion

	#region Protected Methods
	protected virtual void LoadScrollData(SecurityElement scrollDataElement)
	{
		if (scrollDataElement == null)
		{
			return;
		}

		if (scrollDataElement.Attributes != null)
		{
			if (scrollDataElement.Attributes.ContainsKey(ID_ATTRIBUTE))
			{
				m_ID = scrollDataElement.Attribute(ID_ATTRIBUTE);
			}
			if (scrollDataElement.Attributes.ContainsKey(ITEM_TYPE_ATTRIBUTE))
			{
				m_ItemType = scrollDataElement.Attribute(ITEM_TYPE_ATTRIBUTE);
			}
		}

		if (scrollDataElement.Children != null)
		{
			foreach (SecurityElement child in scrollDataElement.Children)
			{
				if (child.Tag == ITEM_TAG)
				{
					m_ScrollItems.Add(LoadItem(child));
				}
			}
		}
	}

	protected virtual ScrollItemData LoadItem(SecurityElement itemElement)
	{
		ScrollItemData item = new ScrollItemData();
		if (itemElement.Attributes != null)
		{
			foreach (DictionaryEntry attribute in itemElement.Attributes)
			{
				// Attribute() gives the value unescaped.
				item.m_Attributes[(string)attribute.Key] = itemElement.Attribute((string)attribute.Key);
			}
		}
		item.m_ItemId = item.GetAttribute(ITEM_ID_ATTRIBUTE);
		item.m_PrefabName = item.GetAttribute(ITEM_PREFAB_ATTRIBUTE);
		return item;
	}
	#endregion
}
