using UnityEngine;

/// <summary>
/// A character's colouring part (face paint, hair colour). The theme chosen for the part gives its
/// mask (Resources Textures/Masks/character/ID_theme) and the anchor it sits on. A masked canvas
/// (the face paint) only takes paint inside the mask, which its hint shows; an unmasked one (the
/// hair) takes paint everywhere. Once painted, the part is parented to its anchor so it follows the
/// character.
/// </summary>
public class MonsterHighColoringStepComponent : RentaNiaColoringStepComponent
{
	#region Constants
	public const string MASKS_PATH = "Textures/Masks/";
	public const string MASK_TEXTURE_PROPERTY = "_MaskTex";
	#endregion

	#region Fields
	protected GameObject m_MaskAnchor;
	/// <summary>
	/// The mask of the theme, or null when the theme has none.
	/// </summary>
	protected Texture2D m_MaskTexture;
	protected bool m_IsMasked = true;
	#endregion

	#region Masks
	/// <summary>
	/// Takes the theme's mask and moves the part onto the anchor (keeping its own depth). With
	/// showHint the hint starts showing where to paint.
	/// </summary>
	public virtual void SetMask(string theme, GameObject anchor, string character, bool showHint = false)
	{
		m_MaskAnchor = anchor;
		m_MaskTexture = Resources.Load<Texture2D>(MASKS_PATH + character + "/" + ID + "_" + theme);

		if (anchor != null)
		{
			Vector3 anchorPosition = anchor.transform.position;
			transform.position = new Vector3(anchorPosition.x, anchorPosition.y, transform.position.z);
		}

		ApplyMaskTextures();

		if (showHint && m_MaskHint != null)
		{
			m_MaskHint.StartHint();
		}
	}

	/// <summary>
	/// Masked, the canvas and its hint take the mask; unmasked, the mask is taken off both.
	/// </summary>
	public virtual void SetMaskTextures(bool isMasked)
	{
		m_IsMasked = isMasked;
		ApplyMaskTextures();
	}

	/// <summary>
	/// Stops and hides the hint.
	/// </summary>
	public virtual void DisableHint()
	{
		if (m_MaskHint != null)
		{
			m_MaskHint.StopHint();
			m_MaskHint.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Makes the part a child of its anchor, where it stays (world position kept), so it follows
	/// the character. Nothing happens before SetMask.
	/// </summary>
	public virtual void ReParentObject()
	{
		if (m_MaskAnchor != null)
		{
			transform.SetParent(m_MaskAnchor.transform, true);
		}
	}

	protected virtual void ApplyMaskTextures()
	{
		Texture2D mask = m_IsMasked ? m_MaskTexture : null;

		Renderer canvasRenderer = m_ColoringCanvas != null ? m_ColoringCanvas.GetComponent<Renderer>() : null;
		if (canvasRenderer != null && canvasRenderer.material != null)
		{
			canvasRenderer.material.SetTexture(MASK_TEXTURE_PROPERTY, mask);
		}

		Renderer hintRenderer = m_MaskHint != null ? m_MaskHint.GetComponent<Renderer>() : null;
		if (hintRenderer != null && hintRenderer.material != null)
		{
			hintRenderer.material.mainTexture = mask;
		}
	}
	#endregion
}
