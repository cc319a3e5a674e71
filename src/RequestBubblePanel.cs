using System.Collections;
using System.Collections.Generic;
using TelraTia.Extensions;
using UnityEngine;

/// <summary>
/// The panel of a minigame's requested items: one slot per request bubble, in the bubbles' order.
/// An item flies from its bubble into its slot; once every bubble's item has landed, the panel
/// says so. RefreshPanel empties the slots again.
/// </summary>
public class RequestBubblePanel : MonoBehaviour
{
	#region Delegates
	public delegate void OnMoveToSlotDone();
	public delegate void OnAllMoveToSlotDone();
	#endregion

	#region Constants
	private const string ITEM_REACHED_SLOT_CALLBACK = "OnItemReachedSlot";
	#endregion

	#region Fields
	[Header("Panel")]
	[SerializeField]
	protected UIPanel m_Panel;
	[SerializeField]
	protected RequestBubbleController m_RequestBubbleController;

	/// <summary>
	/// The item icon of each slot, resting where the slot is.
	/// </summary>
	[Header("Slots")]
	[SerializeField]
	protected List<BudgeSprite> m_SlotItems = new List<BudgeSprite>();

	[Header("Timing")]
	[SerializeField]
	protected float m_RevealTime = 1f;
	[SerializeField]
	protected float m_MoveToSlotTime = 0.5f;
	[SerializeField]
	protected float m_FadeOutTime = 0.5f;

	protected List<Vector3> m_SlotPositions = new List<Vector3>();
	protected List<int> m_FilledSlots = new List<int>();
	#endregion

	#region Properties
	/// <summary>
	/// Told each time an item lands in its slot.
	/// </summary>
	public OnMoveToSlotDone OnMoveToSlotDoneDelegate { get; set; }

	/// <summary>
	/// Told when the item of every bubble is in its slot.
	/// </summary>
	public OnAllMoveToSlotDone OnAllMoveToSlotDoneDelegate { get; set; }
	#endregion

	#region Public Methods
	/// <summary>
	/// Puts the current request's item icons in the slots, empty and hidden, with the panel
	/// hidden.
	/// </summary>
	public void Initialize()
	{
		m_SlotPositions.Clear();
		m_FilledSlots.Clear();

		for (int i = 0; i < m_SlotItems.Count; i++)
		{
			m_SlotPositions.Add(m_SlotItems[i].transform.localPosition);
			LoadItemIcon(i);
			m_SlotItems[i].gameObject.SetActive(false);
		}

		if (m_Panel != null)
		{
			m_Panel.Hide(false, false);
		}
	}

	public void Show()
	{
		gameObject.SetActive(true);

		if (m_Panel != null)
		{
			m_Panel.Show();
		}
	}

	/// <summary>
	/// Shows the bubble's item over the bubble for a moment, then sends it to its slot.
	/// </summary>
	public void StartPanelSequence(RequestBubble bubble)
	{
		int slot = m_RequestBubbleController.GetIndexOfBubble(bubble);
		if (slot < 0 || slot >= m_SlotItems.Count)
		{
			return;
		}

		PlaceItemOnBubble(slot, bubble);
		this.StartStoppableCoroutine(WaitAndMoveToSlot(slot));
	}

	/// <summary>
	/// Sends the bubble's item from the bubble straight to its slot.
	/// </summary>
	public void MoveToSlot(RequestBubble bubble)
	{
		int slot = m_RequestBubbleController.GetIndexOfBubble(bubble);
		if (slot < 0 || slot >= m_SlotItems.Count)
		{
			return;
		}

		PlaceItemOnBubble(slot, bubble);
		MoveItemToSlot(slot);
	}

	/// <summary>
	/// Empties the slots, so each item has to land again before the panel is full.
	/// </summary>
	public void RefreshPanel()
	{
		m_FilledSlots.Clear();

		for (int i = 0; i < m_SlotItems.Count; i++)
		{
			m_SlotItems[i].gameObject.SetActive(false);
			m_SlotItems[i].transform.localPosition = m_SlotPositions[i];
		}
	}

	/// <summary>
	/// Fades the panel out, then hides it.
	/// </summary>
	public void FadeOutPanel()
	{
		this.StartStoppableCoroutine(FadeOut());
	}
	#endregion

	#region Private Methods
	/// <summary>
	/// The icon is the request item's sprite from its atlas, as on the bubble itself; an item
	/// without an atlas keeps the icon it has.
	/// </summary>
	protected void LoadItemIcon(int slot)
	{
		List<RequestItem> requestItems = StepManager.Instance.GameFlow.CurrentRequest.RequestItems;
		if (slot >= requestItems.Count)
		{
			return;
		}

		GameObject atlasObject = Resources.Load(requestItems[slot].ItemPath) as GameObject;
		BudgeSpriteAtlasData atlasData = atlasObject != null ? atlasObject.GetComponent<BudgeSpriteAtlasData>() : null;
		if (atlasData != null)
		{
			m_SlotItems[slot].SwitchCollectionAndSprite(atlasData, requestItems[slot].RequestValue);
		}
	}

	protected void PlaceItemOnBubble(int slot, RequestBubble bubble)
	{
		Transform item = m_SlotItems[slot].transform;
		item.position = new Vector3(bubble.transform.position.x, bubble.transform.position.y, item.position.z);
		item.gameObject.SetActive(true);
	}

	protected void MoveItemToSlot(int slot)
	{
		iTween.MoveTo(m_SlotItems[slot].gameObject, iTween.Hash("position", m_SlotPositions[slot],
		                                                       "time", m_MoveToSlotTime,
		                                                       "islocal", true,
		                                                       "oncomplete", ITEM_REACHED_SLOT_CALLBACK,
		                                                       "oncompleteparams", slot,
		                                                       "oncompletetarget", gameObject));
	}

	protected IEnumerator WaitAndMoveToSlot(int slot)
	{
		yield return new WaitForSeconds(m_RevealTime);
		MoveItemToSlot(slot);
	}

	protected void OnItemReachedSlot(int slot)
	{
		if (!m_FilledSlots.Contains(slot))
		{
			m_FilledSlots.Add(slot);
		}

		if (OnMoveToSlotDoneDelegate != null)
		{
			OnMoveToSlotDoneDelegate();
		}

		if (m_FilledSlots.Count >= m_RequestBubbleController.NumberOfBubbles && OnAllMoveToSlotDoneDelegate != null)
		{
			OnAllMoveToSlotDoneDelegate();
		}
	}

	protected IEnumerator FadeOut()
	{
		IEnumerator fade = GenericFunctions.FadeRenderers(GetComponentsInChildren<Renderer>(), 0f, m_FadeOutTime);
		while (fade.MoveNext())
		{
			yield return fade.Current;
		}

		gameObject.SetActive(false);
	}
	#endregion
}
