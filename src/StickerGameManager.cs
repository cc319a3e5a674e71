using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The sticker game's shared state: the areas where a sticker dragged off the stage is deleted.
/// The sticker view adds its tray's collider to m_DeletionAreaColliders; any object carrying a
/// StickerDeletionArea is a deletion area too.
/// </summary>
public class StickerGameManager : MonoBehaviour
{
	#region Singleton
	private static StickerGameManager m_Instance = null;

	public static bool IsInstanceNull
	{
		get { return m_Instance == null; }
	}

	/// <summary>
	/// Created with its own GameObject on first use.
	/// </summary>
	public static StickerGameManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				// Adding the component runs Awake, which sets m_Instance.
				new GameObject("StickerGameManager", typeof(StickerGameManager));
			}

			return m_Instance;
		}
	}
	#endregion

	#region Fields
	/// <summary>
	/// Colliders over which a dropped sticker is deleted (the sticker tray's among them).
	/// </summary>
	public List<BoxCollider> m_DeletionAreaColliders = new List<BoxCollider>();
	#endregion

	#region Unity Calls
	private void Awake()
	{
		if (IsInstanceNull)
		{
			m_Instance = this;
		}
		else
		{
			Debug.Log("There is already an instance of StickerGameManager in your scene, you might want to clean it up!");
			Destroy(gameObject);
		}
	}

	private void OnDestroy()
	{
		if (m_Instance == this)
		{
			m_Instance = null;
		}
	}
	#endregion

	#region Deletion Areas
	/// <summary>
	/// True when the position (x and y; the depth is ignored) lies over an enabled deletion area:
	/// one of m_DeletionAreaColliders or a collider of an object carrying StickerDeletionArea.
	/// Colliders destroyed since they were added are dropped from the list.
	/// </summary>
	public bool IsInDeletionArea(Vector3 position)
	{
		m_DeletionAreaColliders.RemoveAll(deletionCollider => deletionCollider == null);
		foreach (BoxCollider deletionCollider in m_DeletionAreaColliders)
		{
			if (IsOver(deletionCollider, position))
			{
				return true;
			}
		}

		foreach (StickerDeletionArea deletionArea in FindObjectsOfType<StickerDeletionArea>())
		{
			foreach (Collider deletionCollider in deletionArea.GetComponents<Collider>())
			{
				if (IsOver(deletionCollider, position))
				{
					return true;
				}
			}
			foreach (Collider2D deletionCollider in deletionArea.GetComponents<Collider2D>())
			{
				if (deletionCollider.enabled && deletionCollider.gameObject.activeInHierarchy && deletionCollider.OverlapPoint(position))
				{
					return true;
				}
			}
		}

		return false;
	}

	private static bool IsOver(Collider deletionCollider, Vector3 position)
	{
		if (!deletionCollider.enabled || !deletionCollider.gameObject.activeInHierarchy)
		{
			return false;
		}

		Bounds bounds = deletionCollider.bounds;
		position.z = bounds.center.z;
		return bounds.Contains(position);
	}
	#endregion
}
