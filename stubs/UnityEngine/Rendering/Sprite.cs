// Stand-in for the engine's UnityEngine.Sprite: a rectangle of a texture with a pivot, sized in world units.
namespace UnityEngine
{
	/// <summary>A part of a texture shown as a 2D image.</summary>
	public sealed class Sprite : Object
	{
		#region Fields
		private Rect m_Rect;
		private Vector2 m_Pivot;
		private float m_PixelsPerUnit;
		#endregion

		#region Construction
		private Sprite(Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			m_Rect = rect;
			m_Pivot = pivot;
			m_PixelsPerUnit = pixelsPerUnit;
		}

		/// <summary>A sprite of a rectangle of the texture; pivot is normalised (0.5, 0.5 = centre).</summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			Sprite sprite = new Sprite(rect, pivot, pixelsPerUnit);
			sprite.name = texture != null ? texture.name : string.Empty;
			return sprite;
		}
		#endregion

		#region Properties
		/// <summary>The box around the sprite in its own space (world units), centred as the pivot sets.</summary>
		public Bounds bounds
		{
			get
			{
				Vector3 size = new Vector3(m_Rect.width / m_PixelsPerUnit, m_Rect.height / m_PixelsPerUnit, 0f);
				Vector3 center = new Vector3((0.5f - m_Pivot.x) * size.x, (0.5f - m_Pivot.y) * size.y, 0f);
				return new Bounds(center, size);
			}
		}
		#endregion
	}
}
