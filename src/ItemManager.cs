using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Observes item controllers (those set in m_ItemControllers and those among its children) and
/// turns what they report into calls subclasses override: a touch beginning on an item, a tap,
/// a drag and a drop, a cancelled touch, the list starting to scroll or being dragged, an item
/// snapped to or selected by the scroller.
/// </summary>
public class ItemManager : SubjectObserver
{
	#region Serialized Fields
	[SerializeField]
	protected List<BaseItemController> m_ItemControllers = new List<BaseItemController>();
	#endregion

	#region Mono Methods
	protected virtual void Awake()
	{
		RegisterWithItemControllers();
	}

	protected override void Start()
	{
		base.Start();
		RegisterWithItemControllers();
	}

	#endregion

	#region Item Controllers
	/// <summary>
	/// Observes the set controllers and every controller among the children; observing is never
	/// doubled.
	/// </summary>
	protected void RegisterWithItemControllers()
	{
		foreach (BaseItemController controller in GetComponentsInChildren<BaseItemController>(true))
		{
			if (!m_ItemControllers.Contains(controller))
			{
				m_ItemControllers.Add(controller);
			}
		}
		foreach (BaseItemController controller in m_ItemControllers)
		{
			if (controller != null)
			{
				controller.RegisterObserver(this);
			}
		}
	}
	#endregion

	#region Observer
	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);

		if (!(subject is BaseItemController))
		{
			return;
		}

		if (args is ItemContainer)
		{
			ItemContainer itemContainer = (ItemContainer)args;
			switch (itemContainer.TouchState)
			{
			case ItemContainer.TouchStates.TouchBegin:
				OnItemTouchBegin(itemContainer);
				break;
			case ItemContainer.TouchStates.TouchMove:
				if (itemContainer.IsDragged)
				{
					OnItemTouchDrag(itemContainer);
				}
				break;
			case ItemContainer.TouchStates.TouchEnd:
				// A touch that dragged the item drops it; any other is a tap.
				if (itemContainer.IsDragged)
				{
					OnItemTouchDrop(itemContainer);
				}
				else
				{
					OnItemTouchTap(itemContainer);
				}
				break;
			case ItemContainer.TouchStates.TouchCancel:
				OnItemTouchCancel(itemContainer);
				break;
			}
		}
		else if (args is ScrollTouchController)
		{
			ScrollTouchController scrollTouchController = (ScrollTouchController)args;
			if (scrollTouchController.TouchState == ItemContainer.TouchStates.TouchMove)
			{
				OnScrollTouchMove(scrollTouchController);
			}
		}
		else if (args is BaseItemController.ScrollEvent)
		{
			BaseItemController.ScrollEvent scrollEvent = (BaseItemController.ScrollEvent)args;
			switch (scrollEvent.m_Event)
			{
			case BaseItemController.eScrollEvent.SCROLL_STARTED:
				OnScrollStarted(scrollEvent.m_DataItem);
				break;
			case BaseItemController.eScrollEvent.ITEM_SNAP:
				OnItemSnap(scrollEvent.m_DataItem);
				break;
			case BaseItemController.eScrollEvent.SCROLL_SELECT_ITEM:
				OnScrollSelectItem(scrollEvent.m_DataItem);
				break;
			}
		}
	}
	#endregion

	#region Overridable Events
	// The base manager takes no action of its own on these events; subclasses decide.
	protected virtual void OnItemTouchBegin(ItemContainer itemContainer) { }
	protected virtual void OnItemTouchTap(ItemContainer itemContainer) { }
	protected virtual void OnItemTouchDrag(ItemContainer itemContainer) { }
	protected virtual void OnItemTouchDrop(ItemContainer itemContainer) { }
	protected virtual void OnItemTouchCancel(ItemContainer itemContainer) { }
	protected virtual void OnScrollTouchMove(ScrollTouchController scrollTouchController) { }
	protected virtual void OnScrollStarted(ScrollDataItem dataItem) { }
	protected virtual void OnItemSnap(ScrollDataItem dataItem) { }
	protected virtual void OnScrollSelectItem(ScrollDataItem dataItem) { }
	#endregion
}
