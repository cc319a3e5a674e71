// Stand-in for the engine's UnityEngine.Texture2D: an image holding real pixels in memory; PNG coding is handed on to BigGustave.
using System;
using System.IO;
using BigGustave;

namespace UnityEngine
{
	/// <summary>An image whose pixels live in memory. Row 0 is the bottom row, as in the engine.</summary>
	public class Texture2D : Texture
	{
		#region Fields
		private Color[] m_Pixels;
		private TextureFormat m_Format;
		#endregion

		#region Constructors
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			m_Width = width;
			m_Height = height;
			m_Format = textureFormat;
			m_Pixels = new Color[width * height];
			// A new texture holds no picture yet: blank (transparent black, opaque where the format has no alpha).
			Color blank = Quantize(Color.clear);
			for (int i = 0; i < m_Pixels.Length; i++)
			{
				m_Pixels[i] = blank;
			}
		}

		/// <summary>linear (colour space of the pixels) changes nothing here: nothing is drawn.</summary>
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
			: this(width, height, textureFormat, mipChain) { }
		#endregion

		#region Properties
		public TextureFormat format { get { return m_Format; } }
		#endregion

		#region Pixels
		public Color GetPixel(int x, int y)
		{
			if (m_Width == 0 || m_Height == 0)
			{
				return Color.clear;
			}
			x = WrapCoordinate(x, m_Width);
			y = WrapCoordinate(y, m_Height);
			return m_Pixels[y * m_Width + x];
		}

		/// <summary>The colour at normalised coordinates, bilinearly filtered.</summary>
		public Color GetPixelBilinear(float u, float v)
		{
			float fx = u * m_Width - 0.5f;
			float fy = v * m_Height - 0.5f;
			int x0 = (int)Math.Floor(fx);
			int y0 = (int)Math.Floor(fy);
			float tx = fx - x0;
			float ty = fy - y0;
			Color bottom = Color.LerpUnclamped(GetPixel(x0, y0), GetPixel(x0 + 1, y0), tx);
			Color top = Color.LerpUnclamped(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), tx);
			return Color.LerpUnclamped(bottom, top, ty);
		}

		public Color[] GetPixels()
		{
			return (Color[])m_Pixels.Clone();
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= m_Width || y >= m_Height)
			{
				return;
			}
			m_Pixels[y * m_Width + x] = Quantize(color);
		}

		public void SetPixels(Color[] colors)
		{
			SetPixels(0, 0, m_Width, m_Height, colors);
		}

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			CheckBlock(x, y, blockWidth, blockHeight);
			if (colors == null || colors.Length < blockWidth * blockHeight)
			{
				throw new ArgumentException("Array size must be at least width*height");
			}
			for (int row = 0; row < blockHeight; row++)
			{
				for (int col = 0; col < blockWidth; col++)
				{
					m_Pixels[(y + row) * m_Width + x + col] = Quantize(colors[row * blockWidth + col]);
				}
			}
		}

		/// <summary>Fills the whole texture with one colour.</summary>
		internal void Fill(Color color)
		{
			Color c = Quantize(color);
			for (int i = 0; i < m_Pixels.Length; i++)
			{
				m_Pixels[i] = c;
			}
		}

		/// <summary>The pixels already live in memory: nothing is uploaded anywhere.</summary>
		public void Apply()
		{
		}

		/// <summary>
		/// Reads a block of RenderTexture.active into this texture at (destX, destY). Nothing is ever drawn, so the
		/// render target holds only what was cleared or blitted into it; with no active target the pixels read are blank.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			RenderTexture target = RenderTexture.active;
			int w = (int)source.width;
			int h = (int)source.height;
			for (int row = 0; row < h; row++)
			{
				for (int col = 0; col < w; col++)
				{
					Color c = target != null ? target.ReadPixel((int)source.x + col, (int)source.y + row) : Color.clear;
					SetPixel(destX + col, destY + row, c);
				}
			}
		}

		#endregion

		#region Encoding
		/// <summary>The texture as PNG file bytes.</summary>
		public byte[] EncodeToPNG()
		{
			// Always written with an alpha channel (opaque for formats without one): the PNG reader
			// misreads RGB images of odd widths.
			bool hasAlpha = HasAlpha(m_Format);
			PngBuilder builder = PngBuilder.Create(m_Width, m_Height, true);
			for (int y = 0; y < m_Height; y++)
			{
				for (int x = 0; x < m_Width; x++)
				{
					Color c = m_Pixels[y * m_Width + x];
					// PNG rows run top to bottom; the texture's run bottom to top.
					builder.SetPixel(new Pixel(ToByte(c.r), ToByte(c.g), ToByte(c.b), hasAlpha ? ToByte(c.a) : (byte)255, false), x, m_Height - 1 - y);
				}
			}
			using (MemoryStream stream = new MemoryStream())
			{
				builder.Save(stream);
				return stream.ToArray();
			}
		}

		/// <summary>Replaces size and pixels with the PNG image in data. False when data is not an image.</summary>
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length == 0)
			{
				return false;
			}
			Png png;
			try
			{
				png = Png.Open(data);
			}
			catch (Exception)
			{
				// The engine shows a red-and-white "broken" 8x8 image; the pixels here are plain red.
				m_Width = 8;
				m_Height = 8;
				m_Pixels = new Color[64];
				Fill(Color.red);
				return false;
			}
			m_Width = png.Width;
			m_Height = png.Height;
			m_Format = png.HasAlphaChannel ? TextureFormat.RGBA32 : TextureFormat.RGB24;
			m_Pixels = new Color[m_Width * m_Height];
			for (int y = 0; y < m_Height; y++)
			{
				for (int x = 0; x < m_Width; x++)
				{
					Pixel p = png.GetPixel(x, m_Height - 1 - y);
					m_Pixels[y * m_Width + x] = new Color(p.R / 255f, p.G / 255f, p.B / 255f, png.HasAlphaChannel ? p.A / 255f : 1f);
				}
			}
			return true;
		}
		#endregion

		#region Helpers
		/// <summary>The coordinate wrapped into 0..size-1, the texture repeating.</summary>
		private static int WrapCoordinate(int value, int size)
		{
			value %= size;
			return value < 0 ? value + size : value;
		}

		private void CheckBlock(int x, int y, int blockWidth, int blockHeight)
		{
			if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > m_Width || y + blockHeight > m_Height)
			{
				throw new ArgumentException("Texture2D block (" + x + ", " + y + ", " + blockWidth + ", " + blockHeight + ") is out of the texture's bounds " + m_Width + "x" + m_Height);
			}
		}

		/// <summary>The colour as the texture's format stores it: 8-bit channels, alpha 1 where there is none.</summary>
		private Color Quantize(Color c)
		{
			Color q = new Color(ToByte(c.r) / 255f, ToByte(c.g) / 255f, ToByte(c.b) / 255f, ToByte(c.a) / 255f);
			if (!HasAlpha(m_Format))
			{
				q.a = 1f;
			}
			return q;
		}

		private static bool HasAlpha(TextureFormat format)
		{
			return format != TextureFormat.RGB24;
		}

		private static byte ToByte(float value)
		{
			return (byte)Math.Round(Mathf.Clamp01(value) * 255f);
		}
		#endregion
	}
}
