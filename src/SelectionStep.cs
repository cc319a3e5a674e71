/*
 * Step definition read from a SecurityElement. Besides the base fields, it takes an item type name
 * and an item prefab path from optional attributes. When an attribute is absent, ItemType stays
 * null and ItemPrefabPath stays empty.
 */
using System;
using System.Security;

/// <summary>
/// Provides a definition for a selection step on the parent record step type.
/// </summary>
public class SelectionStep : Step
{
    #region attributes

	/// <summary>
	/// Neither this property nor RemoveItemsOnReset is set by LoadStep.
	/// </summary>
	public string LastSelectedItem { get; set; }
    public bool RemoveItemsOnReset { get; set; }
    
    #endregion
    
	#region Constant variables.
	
	protected const string ITEM_TYPE_ATTRIBUTE = "itemType";
	protected const string ITEM_PREFAB_PATH_ATTRIBUTE = "itemPrefabPath";
	
	protected System.Type m_ItemType;
	public System.Type ItemType
	{
		get { return m_ItemType; }
	}

	protected string m_ItemPrefabPath = string.Empty;
	public string ItemPrefabPath
	{
		get { return m_ItemPrefabPath; }
	}
	#endregion
	
	public SelectionStep(SecurityElement child)
		: base(child)
	{
    }
    
    /// <summary>
	/// Load selection step from given element.
	/// </summary>
    protected override void LoadStep(SecurityElement child)
	{
		base.LoadStep(child);
		
		if (child.Attributes != null)
		{
			if (child.Attributes.ContainsKey(ITEM_TYPE_ATTRIBUTE))
			{
				// Type.GetType returns null for a name it cannot resolve, so ItemType can be null
				// even when the attribute is present.
				m_ItemType = Type.GetType(child.Attribute(ITEM_TYPE_ATTRIBUTE));
			}
		
			if (child.Attributes.ContainsKey(ITEM_PREFAB_PATH_ATTRIBUTE))
			{
				m_ItemPrefabPath = child.Attribute(ITEM_PREFAB_PATH_ATTRIBUTE);
			}
		}
	}
}
