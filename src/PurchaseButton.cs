using UnityEngine;

/// <summary>
/// A button that buys its product from the store. It is enabled (enabled icon) while the product
/// is still for sale and disabled (disabled icon) once it is owned; firing it asks the store to
/// buy the product.
/// </summary>
public class PurchaseButton : UIButton
{
	#region Inspector Members
	/// <summary>
	/// The store's id of the product this button buys.
	/// </summary>
	[SerializeField]
	protected string m_ProductId;

	public string m_IconEnableSpriteName;
	public string m_IconDisableSpriteName;
	#endregion

	#region Properties
	public string ProductId { get { return m_ProductId; } }
	#endregion

	#region Mono
	protected override void Awake()
	{
		base.Awake();

		// An owned product cannot be bought again.
		m_IsEnabled = !InAppStore.Instance.IsProductUnlocked(m_ProductId);
		m_ButtonState = m_IsEnabled ? ButtonState.UP : ButtonState.DISABLED;
		InAppStore.Instance.m_PurchaseSucceeded += OnProductOwned;
		InAppStore.Instance.m_RestoreSucceeded += OnProductOwned;
	}

	/// <summary>
	/// Shows the button and icon sprites for the current state, enabled or disabled.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		UpdateSprites();
	}

	protected override void OnDestroy()
	{
		if (!InAppStore.IsInstanceNull)
		{
			InAppStore.Instance.m_PurchaseSucceeded -= OnProductOwned;
			InAppStore.Instance.m_RestoreSucceeded -= OnProductOwned;
		}

		base.OnDestroy();
	}
	#endregion

	#region Purchase
	/// <summary>
	/// Fires the button, then asks the store for the product.
	/// </summary>
	public override void OnButtonFire()
	{
		base.OnButtonFire();
		InAppStore.Instance.PurchaseProduct(m_ProductId);
	}

	protected void OnProductOwned(string productId)
	{
		if (productId == m_ProductId)
		{
			SetEnabled(false);
			UpdateSprites();
		}
	}

	protected void UpdateSprites()
	{
		SwitchSprite(m_IsEnabled ? m_ButtonUpSpriteName : m_ButtonDisableSpriteName);
		SwitchIconSprite(m_IsEnabled ? m_IconEnableSpriteName : m_IconDisableSpriteName);
	}
	#endregion
}
