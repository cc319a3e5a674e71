using System.Collections.Generic;
using System.Globalization;
using System.Security;
using UnityEngine;

/// <summary>
/// The stickers placed on the sticker step's stage. A sticker is a copy of the tray item that was
/// tapped (placed at the middle of the stage) or dragged onto the stage (placed where it was
/// dropped). StickersOnStage lists them newest first. When the stage holds m_MaxNbSticker
/// stickers, adding one removes the oldest. A sticker can be dragged around the stage; dropped over
/// a deletion area (StickerGameManager) it is removed. Every removal goes through
/// m_OnStickerRemoved while the sticker is still the last entry of StickersOnStage. After each
/// change the creation (sticker ids and positions, background, thumbnail) is saved to one creation
/// slot through StickerGameCreationData.
/// </summary>
public class StickerOnStageManager : MonoBehaviour
{
	#region Delegates
	public delegate void OnStickerRemovedDelegate(string itemId);
	#endregion

	#region Constants
	public const int DEFAULT_MAX_NB_STICKER = 25;
	public const string CREATION_TAG = "Creation";
	public const string STICKER_TAG = "Sticker";
	public const string ID_ATTRIBUTE = "id";
	public const string X_ATTRIBUTE = "x";
	public const string Y_ATTRIBUTE = "y";
	/// <summary>
	/// Stickers are stacked towards the camera, the newest in front.
	/// </summary>
	protected const float STICKER_DEPTH_STEP = 0.01f;
	#endregion

	#region Public Fields
	public int m_MaxNbSticker = DEFAULT_MAX_NB_STICKER;
	public OnStickerRemovedDelegate m_OnStickerRemoved;
	#endregion

	#region Serialized Fields
	/// <summary>
	/// The camera whose view of the stage becomes the creation's thumbnail. Optional.
	/// </summary>
	[SerializeField]
	[Header("Creation")]
	protected Camera m_CreationCamera;

	/// <summary>
	/// The stage's background; its texture is saved with the creation. Optional.
	/// </summary>
	[SerializeField]
	protected Renderer m_BackgroundRenderer;

	[SerializeField]
	protected int m_ThumbnailWidth = PhotoshootPayoffManager.PHOTO_THUMBNAIL_WIDTH;

	[SerializeField]
	protected int m_ThumbnailHeight = PhotoshootPayoffManager.PHOTO_THUMBNAIL_HEIGHT;
	#endregion

	#region Members
	protected List<GameObject> m_StickersOnStage = new List<GameObject>();
	/// <summary>
	/// The sticker ids, in the order of m_StickersOnStage.
	/// </summary>
	protected List<string> m_StickerIds = new List<string>();
	/// <summary>
	/// The stickers that were being dragged at the last frame.
	/// </summary>
	protected List<GameObject> m_DraggedStickers = new List<GameObject>();
	/// <summary>
	/// The creation slot this stage saves to; -1 until its first save.
	/// </summary>
	protected int m_CreationSlot = -1;
	#endregion

	#region Properties
	/// <summary>
	/// The stickers on the stage, newest first.
	/// </summary>
	public List<GameObject> StickersOnStage
	{
		get { return m_StickersOnStage; }
	}
	#endregion

	#region Unity Calls
	/// <summary>
	/// Watches the stickers' touches: a sticker whose drag ended over a deletion area is removed.
	/// </summary>
	protected virtual void Update()
	{
		if (PauseManager.Instance.IsPaused)
		{
			return;
		}

		for (int i = m_StickersOnStage.Count - 1; i >= 0; i--)
		{
			if (i >= m_StickersOnStage.Count)
			{
				continue;
			}

			GameObject sticker = m_StickersOnStage[i];
			if (sticker == null)
			{
				m_StickersOnStage.RemoveAt(i);
				m_StickerIds.RemoveAt(i);
				continue;
			}

			TouchableObject touchable = sticker.GetComponent<TouchableObject>();
			TouchableComponent.TouchableComponentState state = touchable.TouchableComponent.m_TouchComponentState;
			bool isTouched = state == TouchableComponent.TouchableComponentState.TOUCH_BEGAN || state == TouchableComponent.TouchableComponentState.TOUCH_MOVED;

			if (isTouched)
			{
				if (!m_DraggedStickers.Contains(sticker))
				{
					m_DraggedStickers.Add(sticker);
				}
			}
			else if (m_DraggedStickers.Remove(sticker))
			{
				OnStickerDropped(sticker);
			}
		}
	}

	protected virtual void OnDestroy()
	{
		m_OnStickerRemoved = null;
		m_StickersOnStage.Clear();
		m_StickerIds.Clear();
		m_DraggedStickers.Clear();
	}
	#endregion

	#region Adding
	/// <summary>
	/// Adds a copy of the tapped tray item in the middle of the stage.
	/// </summary>
	public virtual void AddStickerFromTap(ItemContainer itemContainer)
	{
		AddSticker(itemContainer, transform.position);
	}

	/// <summary>
	/// Adds a copy of the dragged tray item where it was dropped.
	/// </summary>
	public virtual void AddStickerDragged(ItemContainer itemContainer)
	{
		AddSticker(itemContainer, itemContainer.CurrentTouchedPosition);
	}

	protected virtual void AddSticker(ItemContainer itemContainer, Vector3 position)
	{
		// At the limit the oldest sticker makes room for the new one.
		while (m_MaxNbSticker > 0 && m_StickersOnStage.Count >= m_MaxNbSticker)
		{
			RemoveSticker(m_StickersOnStage[m_StickersOnStage.Count - 1]);
		}

		GameObject source = itemContainer.ScrollDataItem != null ? itemContainer.ScrollDataItem.DisplayObject : itemContainer.gameObject;
		GameObject sticker = Instantiate(source);
		sticker.name = itemContainer.m_ItemId;
		sticker.transform.parent = transform;
		sticker.transform.position = new Vector3(position.x, position.y, transform.position.z - STICKER_DEPTH_STEP * (m_StickersOnStage.Count + 1));
		sticker.SetActive(true);

		TouchableObject touchable = sticker.GetComponent<TouchableObject>();
		if (touchable == null)
		{
			touchable = sticker.AddComponent<TouchableObject>();
		}
		touchable.IsDraggable = true;

		m_StickersOnStage.Insert(0, sticker);
		m_StickerIds.Insert(0, itemContainer.m_ItemId);

		SaveCreation();
	}
	#endregion

	#region Removing
	/// <summary>
	/// Removes a sticker of the stage. It is moved to the end of StickersOnStage before
	/// m_OnStickerRemoved hears of it, and destroyed here when the listener did not.
	/// </summary>
	protected virtual void RemoveSticker(GameObject sticker)
	{
		int index = m_StickersOnStage.IndexOf(sticker);
		if (index < 0)
		{
			return;
		}

		string itemId = m_StickerIds[index];
		m_StickersOnStage.RemoveAt(index);
		m_StickerIds.RemoveAt(index);
		m_StickersOnStage.Add(sticker);
		m_StickerIds.Add(itemId);
		m_DraggedStickers.Remove(sticker);

		if (m_OnStickerRemoved != null)
		{
			m_OnStickerRemoved(itemId);
		}

		int last = m_StickersOnStage.Count - 1;
		if (m_StickersOnStage[last] != null)
		{
			Destroy(m_StickersOnStage[last]);
		}
		m_StickersOnStage.RemoveAt(last);
		m_StickerIds.RemoveAt(last);

		SaveCreation();
	}

	protected virtual void OnStickerDropped(GameObject sticker)
	{
		if (StickerGameManager.Instance.IsInDeletionArea(sticker.transform.position))
		{
			RemoveSticker(sticker);
		}
		else
		{
			// Its new place is part of the creation.
			SaveCreation();
		}
	}
	#endregion

	#region Creation
	/// <summary>
	/// The stickers as XML: one Sticker element per sticker, oldest first, with its id and position.
	/// </summary>
	protected virtual string CreationToXML()
	{
		SecurityElement creation = new SecurityElement(CREATION_TAG);
		for (int i = m_StickersOnStage.Count - 1; i >= 0; i--)
		{
			if (m_StickersOnStage[i] == null)
			{
				continue;
			}

			Vector3 position = m_StickersOnStage[i].transform.position;
			SecurityElement sticker = new SecurityElement(STICKER_TAG);
			sticker.AddAttribute(ID_ATTRIBUTE, SecurityElement.Escape(m_StickerIds[i]));
			sticker.AddAttribute(X_ATTRIBUTE, position.x.ToString(CultureInfo.InvariantCulture));
			sticker.AddAttribute(Y_ATTRIBUTE, position.y.ToString(CultureInfo.InvariantCulture));
			creation.AddChild(sticker);
		}

		return creation.ToString();
	}

	/// <summary>
	/// Saves the creation: to the first empty slot the first time (the oldest slot is freed when all
	/// are full), to that same slot afterwards.
	/// </summary>
	protected virtual void SaveCreation()
	{
		StickerGameCreationData.CreationAsXML = CreationToXML();

		// The background is copied once: the creation data destroys a texture it replaces.
		if (StickerGameCreationData.BackgroundTexture == null && m_BackgroundRenderer != null && m_BackgroundRenderer.material != null)
		{
			Texture2D background = m_BackgroundRenderer.material.mainTexture as Texture2D;
			if (background != null)
			{
				Texture2D copy = new Texture2D(background.width, background.height);
				copy.SetPixels(background.GetPixels());
				copy.Apply();
				StickerGameCreationData.BackgroundTexture = copy;
			}
		}

		if (m_CreationCamera != null)
		{
			StickerGameCreationData.CreationThumbnailAsTexture = ImageManager.RenderToTexture(m_CreationCamera, m_ThumbnailWidth, m_ThumbnailHeight, TextureFormat.RGB24, RenderTextureFormat.Default);
		}

		if (m_CreationSlot < 0)
		{
			StickerGameCreationData.SaveDataInFirstEmptyCreationSlot();
			m_CreationSlot = CreationPersistencyManager.GetLastCreationSlot();
		}
		else
		{
			StickerGameCreationData.SaveData(m_CreationSlot);
		}
	}
	#endregion
}
