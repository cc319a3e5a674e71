using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class represents the component attached to GameObjects that will host the sticker game play.
/// It contains the BoxCollider2D where you can drag and drop stickers from the tray.
/// </summary>
public class StickerStepComponent : StepComponent
{
	// Member Datas
	protected List<GameObject> m_Items = new List<GameObject>();
	/// <summary>
	/// Kept in step with m_Items: entry i is the id of the item at entry i.
	/// </summary>
	protected List<string> m_ItemIds = new List<string>();

	// ------------------------------------------------------------------------
	/// <summary>
	/// Gets the items which have been added.
	/// </summary>
	/// <value>The items.</value>
	// ------------------------------------------------------------------------
	public List<GameObject> Items
	{
		get { return m_Items; }
	}

	// ------------------------------------------------------------------------
	/// <summary>
	/// Gets the items ids.
	/// </summary>
	/// <value>The items ids.</value>
	// ------------------------------------------------------------------------
	public List<string> ItemIds
	{
		get { return m_ItemIds; }
	}

	// ------------------------------------------------------------------------
	/// <summary>
	/// Gets the sticker that will allow to drag items.
	/// </summary>
	/// <value>The sticker collider.</value>
	// ------------------------------------------------------------------------
	public BoxCollider2D StickerCollider
	{
		get { return GetComponent<BoxCollider2D>(); }
	}

	// ------------------------------------------------------------------------
	/// <summary>
	/// Spawns the sticker added, managed and attached to this source.
	/// </summary>
	/// <param name="id">Id.</param>
	/// <param name="item">Item.</param>
	// ------------------------------------------------------------------------
	public virtual void SetItem(string id, GameObject item)
	{
		// A null item still notifies the current step, but nothing is added to the lists.
		if(item != null)
		{
			// The item is parented before its local rotation and scale are reset, so it sits
			// upright at unit scale relative to this component.
			item.transform.parent = transform;
			item.transform.localEulerAngles = Vector3.zero;
			item.transform.localScale = Vector3.one;
			m_Items.Add(item);
			m_ItemIds.Add(id);
		}
		OnItemSelected(id);
	}

	// ------------------------------------------------------------------------
	/// <summary>
	/// Removes and destroys a sticker attached to this source.
	/// </summary>
	/// <param name="id">Id.</param>
	/// <param name="item">Item.</param>
	// ------------------------------------------------------------------------
	public virtual void RemoveItem(string id, GameObject item)
	{
		// Nothing happens unless the item is owned here. The id removed is its first match, which
		// may belong to a different instance with the same id.
		if(m_Items.Contains(item))
		{
			m_Items.Remove(item);
			m_ItemIds.Remove(id);
			// The item is destroyed immediately, so its reference must not be used after this
			// call.
			DestroyImmediate(item);
			OnItemRemoved(id);
		}
	}

	// ------------------------------------------------------------------------
	/// <summary>
	/// Respawn the stickers added on a StickerStepComponent.
	/// </summary>
	/// <param name="copyFrom">Copy from.</param>
	/// <param name="activateComponent">If set to <c>true</c> activate component.</param>
	// ------------------------------------------------------------------------
	public override void Copy(StepComponent copyFrom, bool activateComponent = true)
	{
		base.Copy(copyFrom, activateComponent);

		StickerStepComponent stickerStepComponent = copyFrom as StickerStepComponent;

		// copyFrom must be a StickerStepComponent, or the cast is null and this loop throws.
		for(int i = 0; i < stickerStepComponent.Items.Count; i++)
		{
			// Each sticker is cloned, not moved, so the source component keeps its own stickers.
			GameObject go = GameObject.Instantiate(stickerStepComponent.Items[i]);

			if(go != null)
				SetItem(stickerStepComponent.ItemIds[i], go);
		}
	}

	// ------------------------------------------------------------------------
	/// <summary>
	/// Raises the item selected event.
	/// </summary>
	/// <param name="itemId">Item identifier.</param>
	// ------------------------------------------------------------------------
	protected virtual void OnItemSelected(string itemId)
	{
		Step currentStep = StepManager.Instance.GetCurrentStep();
		// Only a current step of type StickerStep records the item, with a weight of 1.
		if(currentStep != null && currentStep is StickerStep)
			(currentStep as StickerStep).AddItem(itemId, 1f);
	}

	// ------------------------------------------------------------------------
	/// <summary>
	/// Raises the item removed event.
	/// </summary>
	/// <param name="itemId">Item identifier.</param>
	// ------------------------------------------------------------------------
	protected virtual void OnItemRemoved(string itemId)
	{
		Step currentStep = StepManager.Instance.GetCurrentStep();
		if(currentStep != null && currentStep is StickerStep)
			(currentStep as StickerStep).RemoveItem(itemId, 1f);
	}
}
