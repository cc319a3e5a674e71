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
		private bool m_MipChain;
		#endregion

		#region Constructors
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			m_Width = width;
			m_Height = height;
			m_Format = textureFormat;
			m_MipChain = mipChain;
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
		public int mipmapCount { get { return m_MipChain ? 1 + (int)Math.Floor(Math.Log(Math.Max(Math.Max(m_Width, m_Height), 1), 2)) : 1; } }
		public override int width { get { return m_Width; } set { throw new NotSupportedException("Texture2D.width is read-only; use Resize."); } }
		public override int height { get { return m_Height; } set { throw new NotSupportedException("Texture2D.height is read-only; use Resize."); } }
		public bool isReadable { get { return true; } }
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

		public Color[] GetPixels(int miplevel)
		{
			return GetPixels();
		}

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			CheckBlock(x, y, blockWidth, blockHeight);
			Color[] block = new Color[blockWidth * blockHeight];
			for (int row = 0; row < blockHeight; row++)
			{
				Array.Copy(m_Pixels, (y + row) * m_Width + x, block, row * blockWidth, blockWidth);
			}
			return block;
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

		public void SetPixels(Color[] colors, int miplevel)
		{
			SetPixels(colors);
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

		/// <summary>Marks the pixel changes as done; nothing is uploaded anywhere.</summary>
		public void Apply()
		{
			Apply(true, false);
		}

		public void Apply(bool updateMipmaps)
		{
			Apply(updateMipmaps, false);
		}

		public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
		{
			IncrementUpdateCount();
		}

		/// <summary>Changes the size; the pixels become undefined (here cleared).</summary>
		public bool Resize(int width, int height)
		{
			m_Width = width;
			m_Height = height;
			m_Pixels = new Color[width * height];
			return true;
		}

		public bool Resize(int width, int height, TextureFormat format, bool hasMipMap)
		{
			m_Format = format;
			m_MipChain = hasMipMap;
			return Resize(width, height);
		}

		/// <summary>
		/// Reads a block of RenderTexture.active into this texture at (destX, destY). Nothing is ever drawn, so the
		/// render target holds only what was cleared or blitted into it; with no active target the pixels read are blank.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			ReadPixels(source, destX, destY, true);
		}

		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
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
			return LoadImage(data, false);
		}

		public bool LoadImage(byte[] data, bool markNonReadable)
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
			IncrementUpdateCount();
			return true;
		}

		/// <summary>The pixels as raw bytes of the texture's format, rows bottom to top.</summary>
		public byte[] GetRawTextureData()
		{
			int channels = ChannelCount(m_Format);
			byte[] data = new byte[m_Pixels.Length * channels];
			for (int i = 0; i < m_Pixels.Length; i++)
			{
				Color c = m_Pixels[i];
				switch (m_Format)
				{
					case TextureFormat.Alpha8:
						data[i] = ToByte(c.a);
						break;
					case TextureFormat.RGB24:
						data[i * 3] = ToByte(c.r); data[i * 3 + 1] = ToByte(c.g); data[i * 3 + 2] = ToByte(c.b);
						break;
					case TextureFormat.ARGB32:
						data[i * 4] = ToByte(c.a); data[i * 4 + 1] = ToByte(c.r); data[i * 4 + 2] = ToByte(c.g); data[i * 4 + 3] = ToByte(c.b);
						break;
					case TextureFormat.BGRA32:
						data[i * 4] = ToByte(c.b); data[i * 4 + 1] = ToByte(c.g); data[i * 4 + 2] = ToByte(c.r); data[i * 4 + 3] = ToByte(c.a);
						break;
					default:
						data[i * 4] = ToByte(c.r); data[i * 4 + 1] = ToByte(c.g); data[i * 4 + 2] = ToByte(c.b); data[i * 4 + 3] = ToByte(c.a);
						break;
				}
			}
			return data;
		}
		#endregion

		#region Helpers
		private int WrapCoordinate(int value, int size)
		{
			if (wrapMode == TextureWrapMode.Repeat)
			{
				value %= size;
				return value < 0 ? value + size : value;
			}
			return value < 0 ? 0 : (value >= size ? size - 1 : value);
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
			if (m_Format == TextureFormat.RGBAFloat)
			{
				return c;
			}
			Color q = new Color(ToByte(c.r) / 255f, ToByte(c.g) / 255f, ToByte(c.b) / 255f, ToByte(c.a) / 255f);
			if (!HasAlpha(m_Format))
			{
				q.a = 1f;
			}
			if (m_Format == TextureFormat.Alpha8)
			{
				q.r = 1f; q.g = 1f; q.b = 1f;
			}
			return q;
		}

		private static bool HasAlpha(TextureFormat format)
		{
			return format != TextureFormat.RGB24 && format != TextureFormat.RGB565;
		}

		private static int ChannelCount(TextureFormat format)
		{
			switch (format)
			{
				case TextureFormat.Alpha8: return 1;
				case TextureFormat.RGB24: return 3;
				default: return 4;
			}
		}

		private static byte ToByte(float value)
		{
			return (byte)Math.Round(Mathf.Clamp01(value) * 255f);
		}
		#endregion
	}
}
