// Stands in for InAppStore, the in-app purchase plug-in. There is no store on this machine: it
// answers unpaid. Its catalogue (the products on sale and what each unlocks) is read from
// Resources/Store/StoreProducts; nothing is bought, restored or unlocked unless a test's own call
// to SimulatePurchase records it, and a purchase asked for by the game fails.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The store: its products, what has been bought, and the purchase events.
/// </summary>
public class InAppStore : MonoBehaviour
{
	#region Types
	public delegate void PurchaseSuccess(string productId);
	public delegate void RestoreSuccess(string productId);
	public delegate void PurchaseFailure(string productId, string error);
	#endregion

	#region Constants
	/// <summary>Resources path of the catalogue: {"Products": {"id": ["unlocked id", ...], ...}}.</summary>
	private const string CATALOGUE_PATH = "Store/StoreProducts";
	#endregion

	#region Fields
	private static InAppStore m_Instance;

	private Dictionary<string, InAppStoreProduct> m_Products = new Dictionary<string, InAppStoreProduct>();
	private HashSet<string> m_PurchasedProducts = new HashSet<string>();

	/// <summary>Raised when a product has been bought.</summary>
	public event PurchaseSuccess m_PurchaseSucceeded;

	/// <summary>Raised when a product bought earlier has been restored.</summary>
	public event RestoreSuccess m_RestoreSucceeded;

	/// <summary>Raised when a purchase did not go through.</summary>
	public event PurchaseFailure m_PurchaseFailed;
	#endregion

	#region Properties
	public static bool IsInstanceNull
	{
		get { return m_Instance == null; }
	}

	public static InAppStore Instance
	{
		get
		{
			if (m_Instance == null)
			{
				new GameObject("InAppStore", typeof(InAppStore));
			}
			return m_Instance;
		}
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// True once the product has been bought.
	/// </summary>
	public bool IsProductUnlocked(string productId)
	{
		return m_PurchasedProducts.Contains(productId);
	}

	/// <summary>
	/// True when anything at all has been bought.
	/// </summary>
	public bool HasPurchasedProducts()
	{
		return m_PurchasedProducts.Count > 0;
	}

	/// <summary>
	/// The product on sale under that id, or null when the store does not sell it.
	/// </summary>
	public InAppStoreProduct GetProduct(string productId)
	{
		InAppStoreProduct product;
		m_Products.TryGetValue(productId, out product);
		return product;
	}

	/// <summary>
	/// The bundle product under that id (one that unlocks other products), or null.
	/// </summary>
	public InAppStoreProduct GetUnlockableProduct(string productId)
	{
		InAppStoreProduct product = GetProduct(productId);
		return product != null && product.ProductNamesToUnlock.Count > 0 ? product : null;
	}

	/// <summary>
	/// Asks the store to buy a product. There is no store to pay through, so nothing is bought
	/// and the purchase fails through m_PurchaseFailed.
	/// </summary>
	public void PurchaseProduct(string productId)
	{
		Debug.LogWarning("InAppStore: no store available, purchase of " + productId + " failed");
		PurchaseFailure handler = m_PurchaseFailed;
		if (handler != null)
		{
			handler(productId, "Store unavailable");
		}
	}

	/// <summary>
	/// For tests: records a completed purchase of a product and raises m_PurchaseSucceeded.
	/// Nothing in the game calls it.
	/// </summary>
	public void SimulatePurchase(string productId)
	{
		m_PurchasedProducts.Add(productId);
		PurchaseSuccess handler = m_PurchaseSucceeded;
		if (handler != null)
		{
			handler(productId);
		}
	}
	#endregion

	#region Private Methods
	private void LoadCatalogue()
	{
		TextAsset catalogue = Resources.Load(CATALOGUE_PATH) as TextAsset;
		if (catalogue == null)
		{
			Debug.LogError("InAppStore: no product catalogue at " + CATALOGUE_PATH);
			return;
		}

		Hashtable root = MiniJSON.jsonDecode(catalogue.text) as Hashtable;
		Hashtable products = root != null ? root["Products"] as Hashtable : null;
		if (products == null)
		{
			Debug.LogError("InAppStore: the product catalogue has no Products table");
			return;
		}

		foreach (DictionaryEntry entry in products)
		{
			List<string> unlocks = new List<string>();
			ArrayList unlockList = entry.Value as ArrayList;
			if (unlockList != null)
			{
				foreach (object unlocked in unlockList)
				{
					unlocks.Add(unlocked.ToString());
				}
			}
			string productId = (string)entry.Key;
			m_Products[productId] = new InAppStoreProduct(unlocks);
		}
	}
	#endregion

	#region Unity Methods
	private void Awake()
	{
		if (m_Instance == null)
		{
			m_Instance = this;
			LoadCatalogue();
		}
		else
		{
			Destroy(gameObject);
		}
	}
	#endregion
}
