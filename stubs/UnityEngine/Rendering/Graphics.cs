// Stand-in for the engine's UnityEngine.Graphics: Blit copies pixels (nearest sample, stretched to the target);
// a material's shader is not run.
namespace UnityEngine
{
	/// <summary>Low-level drawing helpers.</summary>
	public static class Graphics
	{
		#region Blit
		/// <summary>Copies source into dest (RenderTexture.active when dest is null), stretched to dest's size.</summary>
		public static void Blit(Texture source, RenderTexture dest)
		{
			Blit(source, dest, null);
		}

		/// <summary>As Blit(source, dest); the material's shader is not run, so the copy is plain.</summary>
		public static void Blit(Texture source, RenderTexture dest, Material mat)
		{
			RenderTexture target = dest != null ? dest : RenderTexture.active;
			if (target == null || source == null)
			{
				return;
			}
			if (mat != null)
			{
				mat.mainTexture = source;
			}
			int w = target.width, h = target.height;
			int sw = source.width, sh = source.height;
			Texture2D sourceTexture = source as Texture2D;
			RenderTexture sourceTarget = source as RenderTexture;
			Color[] copy = new Color[w * h];
			for (int y = 0; y < h; y++)
			{
				int sy = sh > 0 ? (int)((y + 0.5f) * sh / h) : 0;
				for (int x = 0; x < w; x++)
				{
					int sx = sw > 0 ? (int)((x + 0.5f) * sw / w) : 0;
					if (sourceTexture != null)
					{
						copy[y * w + x] = sourceTexture.GetPixel(sx, sy);
					}
					else if (sourceTarget != null)
					{
						copy[y * w + x] = sourceTarget.ReadPixel(sx, sy);
					}
				}
			}
			for (int y = 0; y < h; y++)
			{
				for (int x = 0; x < w; x++)
				{
					target.WritePixel(x, y, copy[y * w + x]);
				}
			}
		}
		#endregion
	}
}
