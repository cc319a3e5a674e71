/*
 * Lets the player tap or drag tray items onto SelectionStepComponent anchors. A tap places the
 * item on the first available anchor, or cycles through the anchors when none is free. A drop
 * places the item only on the anchor whose DragZone bounds contain it. Every placement writes the
 * item id into a list kept in m_Step.StepParameters under CurrentComponentType, at the same index
 * as the component in m_StepComponents. RegisterStartingItems, called when the view opens, fills
 * that list with one entry per component so those index writes have a slot.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This view is used for steps that have the option to drag items that are previewed on the StepComponent anchors.
/// </summary>
public class SelectionStepView<T, U> : StepView<T, U> where T : SelectionStep where U : SelectionStepComponent
{
	// Overridable Events
	public const string ITEM_OUT_OF_ZONE_EVENT = "ItemOutOfZone";
	/// <summary>
	/// Sent with CurrentComponentType as its argument before each selection is applied.
	/// </summary>
	public const string ITEM_SELECTED_EVENT = "ItemSelected";

	/// <summary>
	/// Round-robin cursor that FindAvailableComponent uses once no anchor is available.
	/// </summary>
	protected int m_CurrentAnchorId = 0;
	protected ItemContainer m_SelectedItemContainer;
	protected SelectionStepComponent m_SelectedStepComponent;

	protected override void OnDestroy()
	{
		base.OnDestroy();

		if(m_SelectedItemContainer != null)
		{
			DestroyImmediate(m_SelectedItemContainer.gameObject);
			m_SelectedItemContainer = null;
		}

		m_SelectedStepComponent = null;
	}

	protected override void OnViewOpened()
	{
		base.OnViewOpened();

		// Trays open first, the parameter list is built next, and only then are the components
		// activated.
		OpenTrays();

		RegisterStartingItems();

		ActivateStepComponents(true);
	}

	protected override void Reset()
	{
		base.Reset();

		// Items are removed only when the step asks for it, but the round-robin cursor is always
		// reset.
		if(m_Step.RemoveItemsOnReset)
			foreach(SelectionStepComponent selectionStepComponent in m_StepComponents)
				selectionStepComponent.RemoveItem();

		m_CurrentAnchorId = 0;
	}

	protected virtual void PlaceItem(ScrollDataItem scrollDataItem, GameObject item, SelectionStepComponent selectionStepComponent)
	{
		if(selectionStepComponent != null)
		{
			// The item is placed onto the SelectionStepComponent anchors so that the player can see it before leaving the view
			if(item != null)
				selectionStepComponent.SetItem(scrollDataItem.m_ItemId, item);
			else if(scrollDataItem.m_ItemId == "Clear")
				selectionStepComponent.RemoveItem();

			// A component missing from m_StepComponents is recorded at index 0, the fallback of
			// FindIndexOfComponent.
			OnItemSetToAnchor(scrollDataItem.m_ItemId, FindIndexOfComponent(selectionStepComponent));
		}
	}

	protected virtual void OnItemSetToAnchor(string itemID, int index)
	{
		// The next button appears once no anchor reports itself available.
		if(AreAnchorsFull())
			ShowNextButton();

		// "Clear" stores an empty string at the component's index; with three components, placing
		// an item on the second one writes its id at index 1.
		if(itemID == "Clear")
			((List<string>)m_Step.StepParameters[m_Step.CurrentComponentType])[index] = string.Empty;
		else if(m_Step.StepParameters.ContainsKey(m_Step.CurrentComponentType))
			((List<string>)m_Step.StepParameters[m_Step.CurrentComponentType])[index] = itemID;
		else
			m_Step.StepParameters.Add(m_Step.CurrentComponentType, new List<string>(new[] { itemID }));

		m_Step.LastSelectedItem = itemID;
	}

	protected virtual SelectionStepComponent FindAvailableComponent()
	{
		for(int i = 0; i < m_StepComponents.Count; i++)
		{
			if(m_StepComponents[i] != null)
			{
				if(m_StepComponents[i].IsAvailable)
					return m_StepComponents[i];
			}
		}
		// With every anchor taken, successive calls return components 0, 1, 2, 0 and so on for
		// three components.
		if(m_CurrentAnchorId >= m_StepComponents.Count)
			m_CurrentAnchorId = 0;

		return m_StepComponents[m_CurrentAnchorId++];
	}

	protected virtual bool AreAnchorsFull()
	{
		for(int i = 0; i < m_StepComponents.Count; i++)
		{
			if(m_StepComponents[i] != null)
			{
				if(m_StepComponents[i].IsAvailable)
					return false;
			}
		}

		return true;
	}

	protected virtual GameObject LoadItem(string itemName)
	{
		// Empty names and "Clear" give null, which sends PlaceItem to its remove branch; the
		// loaded asset may be a GameObject or a Component.
		if(!string.IsNullOrEmpty(itemName) && itemName != "Clear")
		{
			object item = GameAssetLoader.LoadAssetItem(m_Step.ItemType, itemName, m_Step.ItemPrefabPath);
			if(item is GameObject)
				return item as GameObject;
			else
				return (item as Component).gameObject;
		}

		return null;
	}

	protected override void OnItemSelected(string trayName, ItemContainer itemContainer)
	{
		base.OnItemSelected(trayName, itemContainer);

		if(m_SelectedItemContainer != null)
		{
			DestroyImmediate(m_SelectedItemContainer.gameObject);
			m_SelectedItemContainer = null;

			OnItemDroppedOverContainer(itemContainer, FindAvailableComponent());
		}
		else
		{
			OnItemDroppedOverContainer(itemContainer, FindAvailableComponent());
		}
	}

	protected override void OnItemDropped(string trayName, ItemContainer itemContainer)
	{
		base.OnItemDropped(trayName, itemContainer);

		// When the drop lands outside every zone, the tray highlights the last selected item and
		// the out-of-zone event is sent.
		if(!CheckAndSetOverAnchor(itemContainer))
		{
			TrayController trayController = RetrieveSelectionTray();
			if(trayController != null)
				trayController.HighlightItem(m_Step.LastSelectedItem);

			SendEvent(ITEM_OUT_OF_ZONE_EVENT);
		}
	}

	protected virtual bool CheckAndSetOverAnchor(ItemContainer itemContainer)
	{
		for(int i = 0; i < m_StepComponents.Count; i++)
		{
			if(m_StepComponents[i] != null)
			{
				if(m_StepComponents[i].DragZone != null)
				{
					Vector3 pos = itemContainer.transform.position;
					// The drop position takes the component's z, so only x and y decide whether it
					// falls inside the zone.
					pos.z = m_StepComponents[i].transform.position.z;

					// The first component in list order whose zone contains the point wins.
					if(m_StepComponents[i].DragZone.bounds.Contains(pos))
					{
						OnItemDroppedOverContainer(itemContainer, m_StepComponents[i]);
						return true;
					}
				}
			}
		}

		return false;
	}

	protected virtual void OnItemDroppedOverContainer(ItemContainer itemContainer, SelectionStepComponent stepComponent)
	{
		SendEvent(ITEM_SELECTED_EVENT, m_Step.CurrentComponentType);
		ApplySelection(itemContainer, stepComponent);
	}

	protected virtual void RegisterStartingItems()
	{
		if(m_Step.StepParameters == null)
			m_Step.StepParameters = new Dictionary<string, object>();

		if(!m_Step.StepParameters.ContainsKey(m_Step.CurrentComponentType))
			m_Step.StepParameters.Add(m_Step.CurrentComponentType, new List<string>());

		// One entry per component, written anew each time the view opens.
		((List<string>)m_Step.StepParameters[m_Step.CurrentComponentType]).Clear();
		// Entry i mirrors component i, matching the index that OnItemSetToAnchor writes.
		for(int i = 0; i < m_StepComponents.Count; i++)
			((List<string>)m_Step.StepParameters[m_Step.CurrentComponentType]).Add(m_StepComponents[i].ItemId);
	}

	protected virtual int FindIndexOfComponent(SelectionStepComponent stepComponent)
	{
		for(int i = 0; i < m_StepComponents.Count; i++)
			if(m_StepComponents[i] == stepComponent)
				return i;

		return 0;
	}

	protected virtual void ApplySelection(ItemContainer itemContainer, SelectionStepComponent stepComponent)
	{
		// The item is loaded, placed on the anchor, and only then is the tray told the selection
		// succeeded.
		GameObject item = LoadItem(itemContainer.ScrollDataItem.m_ItemId);

		PlaceItem(itemContainer.ScrollDataItem, item, stepComponent);

		RetrieveSelectionTray().OnItemSuccessfullySelected(itemContainer.m_ItemId);
	}
}
