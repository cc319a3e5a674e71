// Stand-in for the engine's UnityEngine.Texture: the base of images; nothing is uploaded or drawn.
namespace UnityEngine
{
	/// <summary>How a texture's coordinates wrap outside 0..1 (state only).</summary>
	public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }

	/// <summary>How a texture is filtered when drawn (state only).</summary>
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }

	/// <summary>Base class of the image assets.</summary>
	public class Texture : Object
	{
		#region Fields
		protected int m_Width;
		protected int m_Height;
		private uint m_UpdateCount;
		#endregion

		#region Properties
		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
		public TextureWrapMode wrapMode { get; set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public int anisoLevel { get; set; } = 1;

		/// <summary>How many times the texture's contents were updated (Apply, Blit, ...).</summary>
		public uint updateCount { get { return m_UpdateCount; } }
		#endregion

		#region Methods
		/// <summary>Marks the contents as updated.</summary>
		public void IncrementUpdateCount()
		{
			m_UpdateCount++;
		}
		#endregion
	}
}
