// Stands in for InAppStoreController, the in-app purchase plug-in's front for the game's screens.
// It answers from InAppStore, which answers unpaid unless a test recorded a purchase.
using UnityEngine;

/// <summary>
/// Tells the game whether the player has bought anything.
/// </summary>
public class InAppStoreController : MonoBehaviour
{
	#region Fields
	private static InAppStoreController m_Instance;
	#endregion

	#region Properties
	public static bool IsInstanceNull
	{
		get { return m_Instance == null; }
	}

	public static InAppStoreController Instance
	{
		get
		{
			if (m_Instance == null)
			{
				new GameObject("InAppStoreController", typeof(InAppStoreController));
			}
			return m_Instance;
		}
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// True when the player has bought at least one product.
	/// </summary>
	public bool HasUserPurchasedProducts()
	{
		return InAppStore.Instance.HasPurchasedProducts();
	}
	#endregion

	#region Unity Methods
	private void Awake()
	{
		if (m_Instance == null)
		{
			m_Instance = this;
		}
		else
		{
			Destroy(gameObject);
		}
	}
	#endregion
}
