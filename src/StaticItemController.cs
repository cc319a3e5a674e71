/*
 * Runs a scroll list whose item slots are fixed containers set in the inspector. Awake moves those
 * slots into the working container list and subscribes this controller to each slot.
 * UpdateContainerImage puts data item i, or its display object, into slot i and links the two;
 * ClearScrollController moves those objects back out and hides them. Touches from the touch
 * controller and from slots are passed to this controller's own observers before the base class
 * handles them. A touch that ends on a slot sets the selected index.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StaticItemController : BaseItemController
{
    [SerializeField]
    protected List<GameObject> m_StaticItemContainers;
	// Use this for initialization
	protected override void Awake() {
        base.Awake();

        //Make sure item container list is initialized.
        m_ItemContainers = new List<GameObject>();
        m_ItemContainers.AddRange(m_StaticItemContainers);
        // After the copy the slots exist only in m_ItemContainers, so the serialized list is empty
        // from here on.
        m_StaticItemContainers.Clear();
        // Called last, once the container list has been filled.
        RegisterObservers();
    }

    public override void ClearScrollController()
    {
        if (m_ScrollData != null)
            foreach (ScrollDataItem item in m_ScrollData.m_ComponentList)
            {
                if (item != null)
                {
                    if (item.m_ToBeDisplayed != null)
                    {
                        // Returns the display object under its own data item, reversing the move
                        // made in UpdateContainerImage.
                        item.m_ToBeDisplayed.transform.parent = item.transform;
                        item.m_ToBeDisplayed.gameObject.SetActiveRecursively(false);
                    }
                    else
                    {
                        // Without a display object the data item itself was moved into a slot.
                        item.transform.parent = m_ScrollData.transform;
                        item.gameObject.SetActive(false);
                    }
                }
            }
    }

    public override void UpdateAllContainerImages(int startIndex = 0) {
        // startIndex is not used: every non-null slot is refreshed, and slot i always gets data
        // item i.
        for(int i = 0; i < m_ItemContainers.Count; ++i) {
            if(m_ItemContainers[i] != null) {
                UpdateContainerImage(i);
            }
        }
    }

    public override void UpdateContainerImage(int index) {
		// Slots past the end of the data are left as they are. For example, with 3 data items and
		// index 3, Count 3 < 4, so the method returns.
		if(m_ScrollData == null || m_ScrollData.m_ComponentList == null || m_ScrollData.m_ComponentList.Count == 0 || m_ScrollData.m_ComponentList.Count<(index+1)) {
            return;
        }

        StaticItemContainer itemCon = m_ItemContainers[index].GetComponent<StaticItemContainer>();
        
		ScrollDataItem data = m_ScrollData.m_ComponentList[index].GetComponent<ScrollDataItem>();

        itemCon.Index = index;
        itemCon.m_ItemId = data.ItemId;
        itemCon.ScrollController = this;
        itemCon.ScrollDataItem = data;

        // A data item with no display object is placed in the slot itself.
        if (data.m_ToBeDisplayed == null)
        {
            data.gameObject.SetActive(true);
            data.transform.parent = itemCon.transform;
            // A zero local position puts the object at the slot's origin.
            data.transform.localPosition = Vector3.zero;
        }
        else
        {
            data.m_ToBeDisplayed.SetActive(true);
            data.m_ToBeDisplayed.transform.parent = itemCon.transform;
            data.m_ToBeDisplayed.transform.localPosition = Vector3.zero;
        }

        // Runs after placement, so the bounds are adjusted with the new content in the slot.
        itemCon.AdjustBounds();
    }

    public override void OnNotify(ISubject subject, System.Object args) {
        //Pass on event raised by item containers (reported a touch event)
        base.OnNotify(subject, args);
        if(subject is StaticItemContainer) {
            HandleItemContainerTouchEvents((ItemContainer)subject, args);
        }
    }

    public override bool OnTouchStart(ScrollTouchController touchCtrl) {
        // Observers are told before the base class handles the touch, and the base result is
        // returned unchanged.
        NotifyObservers(touchCtrl);
        return base.OnTouchStart(touchCtrl);
    }

    public override void OnTouchMoved(ScrollTouchController touchCtrl) {
        NotifyObservers(touchCtrl);
        base.OnTouchMoved(touchCtrl);
    }

    public override void OnTouchEnd(ScrollTouchController touchCtrl) {
        NotifyObservers(touchCtrl);
        base.OnTouchEnd(touchCtrl);
    }
    
    protected override void OnItemContainerTouchStart(ItemContainer itemContainer) {
        NotifyObservers(itemContainer);
        base.OnItemContainerTouchStart(itemContainer);
    }
    
    protected override void OnItemContainerTouchEnd(ItemContainer itemContainer) {
        // Index is the value UpdateContainerImage gave the slot.
        m_SelectedIndex = ((StaticItemContainer)itemContainer).Index;    //Update selected index.

        NotifyObservers(itemContainer);
        base.OnItemContainerTouchEnd(itemContainer);
    }

    protected override void OnItemContainerTouchMoved(ItemContainer itemContainer) {
        NotifyObservers(itemContainer);
        base.OnItemContainerTouchMoved(itemContainer);
    }

    protected override void CreateItemContainer(string itemContainerName) {
    
    }

    protected override void CreateItemContainers() {
    
    }

    protected override void AdjustNbItemContainer(int newNbItemContainerAmount = -1) {
        
    }

    protected override void RemoveScrollDataItem(ItemContainer itemContainer) {
        
    }

    protected virtual void RegisterObservers() {
        List<GameObject> itemContainers = ItemContainers;
        for(int i = 0; i < itemContainers.Count; ++i) {
            itemContainers[i].GetComponent<StaticItemContainer>().RegisterObserver(this);
        }
    }

    public override void SnapToItem(int index)
    {
        // Recorded before the base snap, so the selection matches the target.
        m_SelectedIndex = index;
        base.SnapToItem(index);
    }

    public override void SnapToItem(string name)
    {
        int index = -1;

        if (ScrollData != null)
        {
           index = ScrollData.GetIndex(name);
        }

        // -1 covers both a name GetIndex reports as not found and a missing ScrollData; in either
        // case no snap happens and a warning is logged.
        if (index != -1)
        {
            SnapToItem(index);
        }
        else
        {
            Debug.LogWarning("SnapToItem: Invalid index to snap to, requested name was: " + name);
        }
    }
}
