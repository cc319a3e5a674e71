// Stand-in for the engine's UnityEngine.RenderTexture: a render target. Nothing is drawn; it holds the pixels it
// was cleared to (Camera.Render) or given (Graphics.Blit), so ReadPixels reads something real.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A texture cameras render into.</summary>
	public class RenderTexture : Texture
	{
		#region Fields
		private static RenderTexture s_Active;
		private static readonly List<RenderTexture> s_TemporaryPool = new List<RenderTexture>();

		private Color[] m_Pixels;
		private bool m_Created;
		#endregion

		#region Constructors
		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			m_Width = width;
			m_Height = height;
			this.depth = depth;
			this.format = format;
		}
		#endregion

		#region Properties
		/// <summary>The render target ReadPixels reads from; null means the screen.</summary>
		public static RenderTexture active
		{
			get { return s_Active; }
			set { s_Active = value; }
		}

		public int depth { get; set; }
		public RenderTextureFormat format { get; set; }
		#endregion

		#region Methods
		/// <summary>Creates the pixel buffer (done on first use otherwise).</summary>
		public bool Create()
		{
			if (!m_Created)
			{
				m_Pixels = new Color[m_Width * m_Height];
				m_Created = true;
			}
			return true;
		}

		/// <summary>Sets every pixel to one colour, as a camera clear does.</summary>
		internal void Clear(Color color)
		{
			Create();
			for (int i = 0; i < m_Pixels.Length; i++)
			{
				m_Pixels[i] = color;
			}
		}

		internal Color ReadPixel(int x, int y)
		{
			Create();
			if (x < 0 || y < 0 || x >= m_Width || y >= m_Height)
			{
				return Color.clear;
			}
			return m_Pixels[y * m_Width + x];
		}

		internal void WritePixel(int x, int y, Color color)
		{
			Create();
			if (x < 0 || y < 0 || x >= m_Width || y >= m_Height)
			{
				return;
			}
			m_Pixels[y * m_Width + x] = color;
		}
		#endregion

		#region Temporary textures

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
		{
			for (int i = 0; i < s_TemporaryPool.Count; i++)
			{
				RenderTexture pooled = s_TemporaryPool[i];
				if (pooled != null && pooled.m_Width == width && pooled.m_Height == height && pooled.depth == depthBuffer && pooled.format == format)
				{
					s_TemporaryPool.RemoveAt(i);
					return pooled;
				}
			}
			return new RenderTexture(width, height, depthBuffer, format);
		}

		/// <summary>Gives a temporary render texture back to the pool.</summary>
		public static void ReleaseTemporary(RenderTexture temp)
		{
			if (temp == null || s_TemporaryPool.Contains(temp))
			{
				return;
			}
			s_TemporaryPool.Add(temp);
		}

		/// <summary>Forgets the active target and the pool (host reset between runs).</summary>
		internal static void ResetAll()
		{
			s_Active = null;
			s_TemporaryPool.Clear();
		}
		#endregion
	}
}
