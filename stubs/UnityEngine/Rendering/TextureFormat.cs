// Stand-in for the engine's UnityEngine.TextureFormat and RenderTextureFormat: pixel formats.
namespace UnityEngine
{
	/// <summary>Pixel formats of a Texture2D.</summary>
	public enum TextureFormat
	{
		RGB24 = 3,
		RGBA32 = 4,
	}

	/// <summary>Pixel formats of a RenderTexture.</summary>
	public enum RenderTextureFormat
	{
		Default = 7,
	}
}
