using UnityEngine;

/// <summary>
/// One photo of a gallery cell: shows the gallery item's thumbnail.
/// </summary>
public class GalleryScrollDataCellItem : MonoBehaviour
{
	#region Serialized Fields
	[SerializeField]
	protected Renderer m_PhotoRenderer;
	#endregion

	#region Public Methods
	public virtual void SetGalleryItem(GalleryItemData galleryItemData)
	{
		Renderer photoRenderer = (m_PhotoRenderer != null) ? m_PhotoRenderer : GetComponentInChildren<Renderer>();
		if (photoRenderer != null && photoRenderer.material != null && galleryItemData != null)
		{
			photoRenderer.material.mainTexture = galleryItemData.Thumbnail;
		}
	}
	#endregion
}
