// Stand-in for the engine's UnityEngine.TextureFormat and RenderTextureFormat: pixel formats.
namespace UnityEngine
{
	/// <summary>Pixel formats of a Texture2D.</summary>
	public enum TextureFormat
	{
		Alpha8 = 1,
		ARGB4444 = 2,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5,
		RGB565 = 7,
		RGBA4444 = 13,
		BGRA32 = 14,
		RGBAFloat = 20,
	}

	/// <summary>Pixel formats of a RenderTexture.</summary>
	public enum RenderTextureFormat
	{
		ARGB32 = 0,
		Depth = 1,
		ARGBHalf = 2,
		Default = 7,
		ARGBFloat = 11,
	}
}
