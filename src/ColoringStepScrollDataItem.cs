using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// A pastille of the colouring tray: its colour and the brush it paints with.
/// </summary>
public class ColoringStepScrollDataItem : ColorScrollDataItem
{
	#region Consts
	public const string BRUSH_TYPE_ATTRIBUTE = "brushType";
	public const string BRUSH_SCALE_ATTRIBUTE = "brushScale";
	public const string BRUSH_TEXTURE_ATTRIBUTE = "brushTexture";
	#endregion

	#region Serialized Fields
	/// <summary>
	/// Brush shape; its alpha is the brush opacity.
	/// </summary>
	[SerializeField]
	protected Texture2D m_BrushTexture;

	/// <summary>
	/// Brush width in world units.
	/// </summary>
	[SerializeField]
	protected float m_BrushScale = 1f;

	[SerializeField]
	protected ColoringCanvas.eBrushType m_BrushType = ColoringCanvas.eBrushType.LINE;
	#endregion

	#region Properties
	public Texture2D BrushTexture { get { return m_BrushTexture; } }
	public float BrushScale { get { return m_BrushScale; } }
	public ColoringCanvas.eBrushType BrushType { get { return m_BrushType; } }
	#endregion

	#region Data
	/// <summary>
	/// Reads brushType (a ColoringCanvas.eBrushType name), brushScale and brushTexture (a Resources
	/// path) on top of the colour.
	/// </summary>
	public override void LoadData(StepScrollData.ScrollItemData itemData)
	{
		base.LoadData(itemData);

		string brushType = itemData.GetAttribute(BRUSH_TYPE_ATTRIBUTE);
		if (!string.IsNullOrEmpty(brushType))
		{
			m_BrushType = (ColoringCanvas.eBrushType)Enum.Parse(typeof(ColoringCanvas.eBrushType), brushType, true);
		}

		string brushScale = itemData.GetAttribute(BRUSH_SCALE_ATTRIBUTE);
		if (!string.IsNullOrEmpty(brushScale))
		{
			m_BrushScale = float.Parse(brushScale, CultureInfo.InvariantCulture);
		}

		string brushTexture = itemData.GetAttribute(BRUSH_TEXTURE_ATTRIBUTE);
		if (!string.IsNullOrEmpty(brushTexture))
		{
			m_BrushTexture = Resources.Load<Texture2D>(brushTexture);
			if (m_BrushTexture == null)
			{
				Debug.LogWarning("Brush texture not found: " + brushTexture);
			}
		}
	}
	#endregion
}
