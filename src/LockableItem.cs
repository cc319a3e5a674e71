using UnityEngine;
using FTD.Utilities;

/// <summary>
/// Base of the items the store can lock: an item belongs to a pack (PackDefinition) and is open
/// when that pack is. The lock is set up when the object starts; derived classes fill in the item
/// and pack names, and show the item as locked or unlocked. A purchase or a restore refreshes it.
/// </summary>
[System.Serializable]
public abstract class LockableItem : MonoBehaviour
{
	#region Fields
	/// <summary>
	/// The scroll item this lock sits on (its id is the item's name).
	/// </summary>
	protected ScrollDataItem m_ScrollDataItem;

	/// <summary>
	/// The id of the locked item.
	/// </summary>
	protected string m_ItemName = string.Empty;

	/// <summary>
	/// The pack (store product) the item belongs to; null when no pack holds it.
	/// </summary>
	protected string m_PackName = string.Empty;

	/// <summary>
	/// Set once the item and pack names are known; purchase events before then are ignored.
	/// </summary>
	protected bool m_IsLockInititalized = false;
	#endregion

	#region Abstract Methods
	/// <summary>
	/// Finds the item and its pack, subscribes to the store's events and refreshes the lock.
	/// </summary>
	public abstract void InitializeLock();

	/// <summary>
	/// Shows the item as locked.
	/// </summary>
	public abstract void SetAsLocked();

	/// <summary>
	/// Shows the item as unlocked.
	/// </summary>
	public abstract void SetAsUnlocked();
	#endregion

	#region Public Methods
	/// <summary>
	/// True when the item is open: it belongs to no pack, or its pack is unlocked (free, bought,
	/// or opened by a bought bundle; see MainMenuLockableItem.IsPackUnlocked).
	/// </summary>
	public static bool IsItemUnlocked(string itemName)
	{
		string packName = PackDefinition.Instance.GetPackForItem(itemName);

		if (string.IsNullOrEmpty(packName))
		{
			return true;
		}

		return MainMenuLockableItem.IsPackUnlocked(packName);
	}

	/// <summary>
	/// Shows the item as locked or unlocked, as the store says now.
	/// </summary>
	public void UpdateLock()
	{
		if (IsItemUnlocked(m_ItemName))
		{
			SetAsUnlocked();
		}
		else
		{
			SetAsLocked();
		}
	}

	/// <summary>
	/// Any purchase may open the item's pack (directly or through a bundle), so the lock is
	/// refreshed whatever the product.
	/// </summary>
	public void HandleOnPurchaseSucceeded(string productId)
	{
		if (m_IsLockInititalized)
		{
			UpdateLock();
		}
	}

	/// <summary>
	/// A restored purchase refreshes the lock as a purchase does.
	/// </summary>
	public void HandleOnRestoreSucceeded(string productId)
	{
		if (m_IsLockInititalized)
		{
			UpdateLock();
		}
	}
	#endregion

	#region Unity Methods
	protected virtual void Start()
	{
		InitializeLock();
	}

	/// <summary>
	/// Detaches from the store, unless the store is already gone.
	/// </summary>
	protected virtual void OnDestroy()
	{
		if (!InAppStore.IsInstanceNull)
		{
			InAppStore.Instance.m_PurchaseSucceeded -= HandleOnPurchaseSucceeded;
			InAppStore.Instance.m_RestoreSucceeded -= HandleOnRestoreSucceeded;
		}
	}
	#endregion
}
