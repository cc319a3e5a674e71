using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The store tab of the parents' screens: it watches its purchase buttons and the store, and
/// tells its listeners (the StoreTabListener components under it) each store event: a purchase
/// asked for, a purchase done or failed, a product restored.
/// </summary>
public class StoreTabView : SubjectObserver
{
	#region Constants
	public const string PURCHASE_REQUESTED_EVENT = "PURCHASE_REQUESTED";
	public const string PURCHASE_SUCCEEDED_EVENT = "PURCHASE_SUCCEEDED";
	public const string PURCHASE_FAILED_EVENT = "PURCHASE_FAILED";
	public const string RESTORE_SUCCEEDED_EVENT = "RESTORE_SUCCEEDED";
	#endregion

	#region Members
	protected List<StoreTabListener> m_Listeners = new List<StoreTabListener>();
	#endregion

	#region Mono
	protected override void Start()
	{
		base.Start();

		m_Listeners.AddRange(GetComponentsInChildren<StoreTabListener>(true));
		foreach (PurchaseButton button in GetComponentsInChildren<PurchaseButton>(true))
		{
			button.RegisterObserver(this);
		}

		InAppStore.Instance.m_PurchaseSucceeded += OnPurchaseSucceeded;
		InAppStore.Instance.m_PurchaseFailed += OnPurchaseFailed;
		InAppStore.Instance.m_RestoreSucceeded += OnRestoreSucceeded;
	}

	protected override void OnDestroy()
	{
		if (!InAppStore.IsInstanceNull)
		{
			InAppStore.Instance.m_PurchaseSucceeded -= OnPurchaseSucceeded;
			InAppStore.Instance.m_PurchaseFailed -= OnPurchaseFailed;
			InAppStore.Instance.m_RestoreSucceeded -= OnRestoreSucceeded;
		}
		m_Listeners.Clear();

		base.OnDestroy();
	}
	#endregion

	#region ISubject
	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);

		PurchaseButton button = subject as PurchaseButton;
		if (button != null && button.IsFired(subject, args))
		{
			SendStoreEvent(PURCHASE_REQUESTED_EVENT, button.ProductId);
		}
	}
	#endregion

	#region Store Events
	protected void OnPurchaseSucceeded(string productId)
	{
		SendStoreEvent(PURCHASE_SUCCEEDED_EVENT, productId);
	}

	protected void OnPurchaseFailed(string productId, string error)
	{
		SendStoreEvent(PURCHASE_FAILED_EVENT, productId);
	}

	protected void OnRestoreSucceeded(string productId)
	{
		SendStoreEvent(RESTORE_SUCCEEDED_EVENT, productId);
	}

	/// <summary>
	/// Hands an event to every listener.
	/// </summary>
	protected void SendStoreEvent(string eventName, object parameter)
	{
		foreach (StoreTabListener listener in m_Listeners.ToArray())
		{
			if (listener != null)
			{
				listener.OnStoreEvent(this, eventName, parameter);
			}
		}
	}
	#endregion
}
