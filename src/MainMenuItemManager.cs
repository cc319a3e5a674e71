/*
 * Drives two collaborators from main menu scroll events. The scroll item controller bounces the
 * items and scrolls to a tapped item. The stamp controller's stamps and button follow the current
 * selection. Stamps show only when the snapped item is a character selection item. They are
 * cleared, by passing a null character and an empty name, when a scroll starts or a touch moves. A
 * tap on the already selected item while nothing scrolls is passed to observers as the choice.
 */
using System;
using UnityEngine;

public class MainMenuItemManager : ItemManager
{
	/// <summary>
	/// With this true, every snap also calls BounceItems.
	/// </summary>
	private static readonly bool BOUNCE_ENABLED = true; 

	#region Serialized Variables
	[Header("Scroll Controller")]
	[SerializeField]
	private MainMenuScrollItemController m_ScrollItemController;

	[Header("Stamp Controller")]
	[SerializeField]
	private MainMenuStampController m_StampController;
	#endregion

	protected override void OnItemSnap(ScrollDataItem dataItem)
	{
		base.OnItemSnap(dataItem);

		if(BOUNCE_ENABLED)
		{
			m_ScrollItemController.BounceItems();
		}

		if(dataItem is GhoulSelectionScrollDataItem)
		{
			m_ScrollItemController.ScrollTouchController.gameObject.SetActive(true);

			// This branch re-enables the scroll touch controller's object and feeds the snapped
			// item's character and backplate name to the stamps.
			m_StampController.ShowStamps(((GhoulSelectionScrollDataItem)dataItem).Character, ((GhoulSelectionScrollDataItem)dataItem).NameForBackplate);
		} else {
			m_StampController.ShowStamps(null, String.Empty);
		}
	}

	protected override void OnScrollTouchMove(ScrollTouchController scrollTouchController)
	{
		base.OnScrollTouchMove(scrollTouchController);

		m_StampController.ShowStamps(null, String.Empty);
		m_StampController.UnpressButton();
	}

	protected override void OnScrollStarted(ScrollDataItem dataItem)
	{
		base.OnScrollStarted(dataItem);

		m_StampController.ShowStamps(null, String.Empty);
	}

	protected override void OnItemTouchTap(ItemContainer itemContainer)
	{
		base.OnItemTouchTap(itemContainer);

		// Taps that arrive during a scroll are ignored entirely.
		if(!m_ScrollItemController.IsScrolling)
		{

			// A tap on an unselected item only scrolls it into the selected slot; a later tap on
			// it once it is selected reaches the else branch.
			if(itemContainer.ScrollDataItem.ItemId != m_ScrollItemController.GetSelectedComponent().ItemId)
			{
				m_ScrollItemController.ScrollTo(3000.0f, itemContainer.ScrollDataItem.ItemId, true, false);
			}
			else
			{
				NotifyObservers(itemContainer.ScrollDataItem);
			}
		}
	}

	protected override void OnItemTouchBegin(ItemContainer itemContainer)
	{
		base.OnItemTouchBegin(itemContainer);

		// The button is pressed only for the selected item while idle; OnItemTouchCancel and
		// OnScrollTouchMove release it.
		if(!m_ScrollItemController.IsScrolling && itemContainer.ScrollDataItem.ItemId == m_ScrollItemController.GetSelectedComponent().ItemId)
		{
			m_StampController.PressButton();
		}
	}

	protected override void OnItemTouchCancel(ItemContainer itemContainer)
	{
		base.OnItemTouchCancel(itemContainer);

		m_StampController.UnpressButton();
	}
}
