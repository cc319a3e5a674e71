using UnityEngine;

/// <summary>
/// The concrete, non-generic form, so the view can be used as a component.
/// </summary>
public class StickerStepView : StickerStepView<StickerStep, StickerStepComponent>
{}

/// <summary>
/// This step is designed for adding stickers on a background or a video.
/// </summary>
public class StickerStepView<T, U> : StepView<T, U> where T : StickerStep where U : StickerStepComponent
{
	// Event Constants
	public const string STICKER_ADDED_EVENT = "StickerAddedEvent";

	// Constants
	protected const int MAX_STICKERS = 25;

	// Member Datas
	[SerializeField]
	protected StickerOnStageManager m_OnStageManager;

	[SerializeField]
	protected int m_MaxStickerCount = MAX_STICKERS;

	// ------------------------------------------------------------------------
	/// <summary>
	/// Start this instance.
	/// </summary>
	// ------------------------------------------------------------------------
	protected override void Start()
	{
		base.Start();

		if(m_OnStageManager != null)
		{
			// The manager's limit comes from this view's serialized value, which defaults to
			// MAX_STICKERS.
			m_OnStageManager.m_MaxNbSticker = m_MaxStickerCount;
			m_OnStageManager.m_OnStickerRemoved += OnStickerRemoved;
		}
		else
			Debug.LogWarning("Your StickerStepView needs a StickerOnStageManager");
	}

	// ------------------------------------------------------------------------
	/// <summary>
	/// Raises the view opened event.
	/// </summary>
	// ------------------------------------------------------------------------
	protected override void OnViewOpened()
	{
		base.OnViewOpened();

		OpenTrays();

		TrayController trayController = RetrieveSelectionTray();
		if(trayController != null)
			StickerGameManager.Instance.m_DeletionAreaColliders.Add(trayController.TrayDataController.ScrollTouchController.GetComponent<BoxCollider>());
	}

	// ------------------------------------------------------------------------
	/// <summary>
	/// Raises the item selected event.
	/// </summary>
	/// <param name="trayName">Tray name.</param>
	/// <param name="itemContainer">Item container.</param>
	// ------------------------------------------------------------------------
	protected override void OnItemSelected(string trayName, ItemContainer itemContainer)
	{
		if(m_OnStageManager != null)
		{
			m_OnStageManager.AddStickerFromTap(itemContainer);
			// Assumes the newest sticker sits at index 0 of StickersOnStage, and that this view
			// drives a single component.
			m_StepComponents[0].SetItem(itemContainer.m_ItemId, m_OnStageManager.StickersOnStage[0]);
			OnStickerAdded(itemContainer.m_ItemId);
		}
	}

	// ------------------------------------------------------------------------
	/// <summary>
	/// Raises the item dragged event.
	/// </summary>
	/// <param name="trayName">Tray name.</param>
	/// <param name="itemContainer">Item container.</param>
	// ------------------------------------------------------------------------
	protected override void OnItemDragged(string trayName, ItemContainer itemContainer) {}

	// ------------------------------------------------------------------------
	/// <summary>
	/// Raises the item dropped event.
	/// </summary>
	/// <param name="trayName">Tray name.</param>
	/// <param name="itemContainer">Item container.</param>
	// ------------------------------------------------------------------------
	protected override void OnItemDropped(string trayName, ItemContainer itemContainer)
	{
		if(m_OnStageManager != null)
		{
			// A sticker is added only when the touch point is inside the first component's 2D
			// collider; drops elsewhere are ignored.
			if(m_StepComponents[0].StickerCollider.OverlapPoint(itemContainer.CurrentTouchedPosition))
			{
				m_OnStageManager.AddStickerDragged(itemContainer);
				m_StepComponents[0].SetItem(itemContainer.m_ItemId, m_OnStageManager.StickersOnStage[0]);
				OnStickerAdded(itemContainer.m_ItemId);
			}
		}
	}

	// ------------------------------------------------------------------------
	/// <summary>
	/// Raises the sticker added event.
	/// </summary>
	/// <param name="itemId">Item identifier.</param>
	// ------------------------------------------------------------------------
	protected virtual void OnStickerAdded(string itemId)
	{
		// The step records each sticker with a weight of 1, matching RemoveItem in
		// OnStickerRemoved.
		m_Step.AddItem(itemId, 1f);
		SendEvent(STICKER_ADDED_EVENT);
	}

	// ------------------------------------------------------------------------
	/// <summary>
	/// Raises the sticker removed event.
	/// </summary>
	/// <param name="itemId">Item identifier.</param>
	// ------------------------------------------------------------------------
	protected virtual void OnStickerRemoved(string itemId)
	{
		m_Step.RemoveItem(itemId, 1f);
		// Takes the last sticker in StickersOnStage as the one removed, so it assumes that order.
		// With an empty list, the index is -1 and this throws.
		m_StepComponents[0].RemoveItem(itemId, m_OnStageManager.StickersOnStage[m_OnStageManager.StickersOnStage.Count - 1]);
	}
}
