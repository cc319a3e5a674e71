using UnityEngine;
using FTD.Utilities;

/// <summary>
/// Converts a GameObject into a LockableItem which can be
/// locked or unlocked with a tick. The GameObject must
/// cantain a ScrollDataItem and a valid itemId (Tower,
/// missile, upgrade or a pack)
/// </summary>
[System.Serializable]
public class MainMenuLockableItem : LockableItem
{
    /// <summary>
    /// Flag to see if the item is locked
    /// </summary>
    private bool m_IsLocked;

    /// <summary>
    /// Pack name
    /// </summary>
    public string PackName
    {
        get { return this.m_PackName; }
    }

    /// <summary>
    /// Is locked property
    /// </summary>
    public bool IsLocked
    {
       get { return this.m_IsLocked; }
    }

    /// <summary>
    /// Sets up this object as a LockableItem
    /// </summary>
    public override void InitializeLock()
    {
        // Every call adds another handler, so repeated calls without RefreshLock can run the
        // handlers more than once per event.
        InAppStore.Instance.m_PurchaseSucceeded += new InAppStore.PurchaseSuccess(HandleOnPurchaseSucceeded);
        InAppStore.Instance.m_RestoreSucceeded += new InAppStore.RestoreSuccess(HandleOnRestoreSucceeded);

        // Find the item and its associated pack
        this.m_ScrollDataItem = GetComponentInChildren<ScrollDataItem>();

        // Can't find the item, try on the parent
        if (this.m_ScrollDataItem == null)
        {
            this.m_ScrollDataItem = gameObject.GetComponent<ScrollDataItem>();
        }

        // An item with no id gets no pack lookup and stays uninitialized.
        if (this.m_ScrollDataItem != null && string.IsNullOrEmpty(this.m_ScrollDataItem.m_ItemId))
        {
            return;
        }

        // If no ScrollDataItem exists on the object or its children, the lock is left
        // uninitialized.
        if (this.m_ScrollDataItem != null)
        {
            this.m_PackName = (string)PackDefinition.Instance.GetPackForItem(this.m_ScrollDataItem.m_ItemId);
            this.m_ItemName = this.m_ScrollDataItem.m_ItemId;

            // Refresh this item state
            UpdateLock();

            // Set only after the pack and item names are filled and the lock state refreshed.
            this.m_IsLockInititalized = true;
        }
    }

    /// <summary>
    /// Refreshes the lock and ensures all delegates are detached before the refresh is called.
    /// </summary>
    public void RefreshLock()
    {
        // it's possible we've setup the HandleOnPurchaseSucceeded and HandleOnRestoreSucceeded delegates
        // more than once so we have to unregister the delegates before we can carry out the lock setup

        // remove the delegates just in case they where attached more than once before
        InAppStore.Instance.m_PurchaseSucceeded -= new InAppStore.PurchaseSuccess(HandleOnPurchaseSucceeded);
        // Removing handlers first keeps the re-subscription in InitializeLock from stacking
        // duplicates.
        InAppStore.Instance.m_RestoreSucceeded -= new InAppStore.RestoreSuccess(HandleOnRestoreSucceeded);

        // call the lock initialize method
        InitializeLock();
    }

    /// <summary>
    /// Set this item as locked
    /// </summary>
    public override void SetAsLocked()
    {
        this.m_IsLocked = true;
    }

    /// <summary>
    /// Set this item as unlocked
    /// </summary>
    public override void SetAsUnlocked()
    {
        this.m_IsLocked = false;
    }

    /// <summary>
    /// Check if a pack is unlocked
    /// </summary>
    /// <param name="packName">Pack name</param>
    /// <returns>True if is unlocked, false otherwise</returns>
    public static bool IsPackUnlocked(string packName)
    {
		// Owning "UnlockAll" unlocks only the packs it lists.
		if(InAppStore.Instance.IsProductUnlocked("UnlockAll") && InAppStore.Instance.GetUnlockableProduct("UnlockAll").ProductNamesToUnlock.Contains(packName))
			return true;

        bool isPackProductSpecificallyUnlocked = InAppStore.Instance.IsProductUnlocked(packName) || GenericFunctions.IsPackFree(packName);

        // A pack with no store product is treated as unlocked.
        bool isProductNotInstalled = (InAppStore.Instance.GetProduct(packName) == null);

        bool areAllPacksUnlocked = true;
        // Free packs are skipped; the loop stops at the first paid pack not owned. With no paid
        // packs listed, the flag stays true.
        foreach(PackDefinitionData pack in InAppStore.Instance.GetUnlockableProduct("UnlockAll").ProductNamesToUnlock)
        {
            string packString = pack.ToString();
            if(!GenericFunctions.IsPackFree(packString))
            {
                areAllPacksUnlocked = InAppStore.Instance.IsProductUnlocked(packString);
                if(!areAllPacksUnlocked)
                    break;
            }
        }

        bool isPackUnlocked = false;
        // Any one of bought or free, missing from the store, or every paid "UnlockAll" pack owned
        // is enough to unlock.
        if(isPackProductSpecificallyUnlocked || isProductNotInstalled || areAllPacksUnlocked)
            isPackUnlocked = true;

        return isPackUnlocked;
    }
}
