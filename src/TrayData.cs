/*
 * Builds a tray's settings from a SecurityElement. It reads optional attributes over built-in
 * defaults and creates a StepScrollData for each ScrollData child, stored under that child's ID in
 * a sorted dictionary. All parsing happens in the constructor, and the results are exposed through
 * read-only properties.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security;
using System;
using TelraTia.Extensions;

public class TrayData
{
    #region Consts
	/// <summary>
	/// Prefab name used when the element has no prefab attribute.
	/// </summary>
	protected const string DEFAULT_TRAY_PREFAB = "DefaultTray";
    protected const string TRAY_NAME_ATTRIBUTE = "trayName";
	protected const string TRAY_DRAGGABLE_ATTRIBUTE = "trayDraggable";
	protected const string TRAY_DEFAULT_SELECTION_ATTRIBUTE = "trayDefaultSelectionName";
	public const string TAB_PREFAB_PATH = "Tray/ButtonGroup/";
	protected const string TRAY_AUTO_SCROLL_ON_OPENED_ATTRIBUTE = "AutoScrollOnOpened";

	protected const string PREFAB_PATH_ATTRIBUTE_TAG = "prefab";
	protected const string TABS_PREFAB_ATTRIBUTE_TAG = "tabsPrefab";

	protected const string ELEMENT_SCROLLDATA = "ScrollData";
	#endregion
	
	#region Member Variables
	protected bool m_AutoScrollOnOpened = false;
	protected string m_TrayPrefabPath = DEFAULT_TRAY_PREFAB;
	protected string m_TrayTabsPrefabPath = string.Empty;
	/// <summary>
	/// Keyed by StepScrollData.ID and kept in key order; Add throws ArgumentException on a
	/// duplicate ID.
	/// </summary>
	protected SortedDictionary<string, StepScrollData> m_ScrollDatas = new SortedDictionary<string, StepScrollData>();
	protected string m_TrayName = string.Empty;
	protected string m_TrayDefaultSelection = string.Empty;
	protected bool m_TrayDraggable = true;
    #endregion

	#region Constructor
    public TrayData(SecurityElement trayElement)
	{
		LoadTrayData(trayElement);
	}
	#endregion
	
	#region Public Properties
	public string TrayPrefabName { get { return m_TrayPrefabPath; } }
    public SortedDictionary<string, StepScrollData> ScrollDatas { get { return m_ScrollDatas; } }
	public string TrayTabsPrefabName { get { return m_TrayTabsPrefabPath; } }
	public string TrayName { get { return m_TrayName; } }
	public string TrayDefaultSelection { get { return m_TrayDefaultSelection; } }
	public bool TrayDraggable { get { return m_TrayDraggable; } }
	public bool AutoScrollOnOpened { get { return m_AutoScrollOnOpened; } }
	#endregion

	#region Protected Methods
	/// <summary>
	/// A null element, or one with null Attributes, keeps every default, and a missing attribute
	/// keeps its own default. The two flags go through bool.Parse, which accepts "true" or "false"
	/// in any case and throws FormatException on anything else.
	/// </summary>
	protected virtual void LoadTrayData(SecurityElement trayElement)
	{
		if( trayElement != null && trayElement.Attributes != null )
		{
			// Prefab path
			if( trayElement.Attributes.ContainsKey(PREFAB_PATH_ATTRIBUTE_TAG) )
			{
				m_TrayPrefabPath = trayElement.Attribute(PREFAB_PATH_ATTRIBUTE_TAG);
			}

			// Tab prefab path
			if( trayElement.Attributes.ContainsKey(TABS_PREFAB_ATTRIBUTE_TAG) )
			{
				m_TrayTabsPrefabPath = trayElement.Attribute(TABS_PREFAB_ATTRIBUTE_TAG);
			}

			// Tray name
			if( trayElement.Attributes.ContainsKey(TRAY_NAME_ATTRIBUTE) )
			{
                m_TrayName = trayElement.Attribute(TRAY_NAME_ATTRIBUTE);
            }

			// Tray Default selection
			if( trayElement.Attributes.ContainsKey(TRAY_DEFAULT_SELECTION_ATTRIBUTE) )
			{
                m_TrayDefaultSelection = trayElement.Attribute(TRAY_DEFAULT_SELECTION_ATTRIBUTE);
			}

			// Tray draggable
			if( trayElement.Attributes.ContainsKey(TRAY_DRAGGABLE_ATTRIBUTE) )
			{
                m_TrayDraggable = bool.Parse(trayElement.Attribute(TRAY_DRAGGABLE_ATTRIBUTE));
			}
			
			// Tray auto scroll on open
			if( trayElement.Attributes.ContainsKey(TRAY_AUTO_SCROLL_ON_OPENED_ATTRIBUTE) )
			{
                m_AutoScrollOnOpened = bool.Parse(trayElement.Attribute(TRAY_AUTO_SCROLL_ON_OPENED_ATTRIBUTE));
			}
		}

		// Scroll datas
		ArrayList scrollDataElements = trayElement != null ? trayElement.GetElementsByTagName(ELEMENT_SCROLLDATA) : null;
		if( scrollDataElements != null )
		{			
			foreach( SecurityElement scrollDataElement in scrollDataElements )
			{
				LoadScrollData(scrollDataElement);
			}
		}
	}

	/// <summary>
	/// Null children are skipped; a child whose ID is already stored makes Add throw.
	/// </summary>
	protected virtual void LoadScrollData(SecurityElement scrollDataElement)
	{
		if( scrollDataElement != null )
		{
			StepScrollData scrollData = new StepScrollData(scrollDataElement);
			m_ScrollDatas.Add(scrollData.ID, scrollData);
		}
	}
	#endregion
}
