using UnityEngine;

/// <summary>
/// Pictures the game makes: what a camera sees rendered into a texture, and textures kept on the
/// device as PNG files named by their id.
/// </summary>
public static class ImageManager
{
	#region Constants
	private const string PNG_EXTENSION = ".png";
	private const int DEPTH_BUFFER_BITS = 24;
	#endregion

	#region Public Methods
	/// <summary>
	/// Renders the camera into a render texture of the given size and reads it into a new
	/// texture. With no renderTexture given a temporary one is used and released; the camera's
	/// target and the active render texture are put back afterwards. mipChain and linear are
	/// those of the new texture.
	/// </summary>
	public static Texture2D RenderToTexture(Camera camera, int width, int height, TextureFormat textureFormat, RenderTextureFormat renderTextureFormat,
	                                        RenderTexture renderTexture = null, bool mipChain = true, bool linear = false)
	{
		RenderTexture target = renderTexture != null ? renderTexture : RenderTexture.GetTemporary(width, height, DEPTH_BUFFER_BITS, renderTextureFormat);
		RenderTexture previousTarget = camera.targetTexture;
		RenderTexture previousActive = RenderTexture.active;

		camera.targetTexture = target;
		camera.Render();

		RenderTexture.active = target;
		Texture2D texture = new Texture2D(width, height, textureFormat, mipChain, linear);
		texture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		texture.Apply();

		camera.targetTexture = previousTarget;
		RenderTexture.active = previousActive;
		if (renderTexture == null)
		{
			RenderTexture.ReleaseTemporary(target);
		}

		return texture;
	}

	/// <summary>
	/// Saves the texture as savePath/textureID.png.
	/// </summary>
	public static void SaveTextureToDisk(string savePath, string textureID, Texture2D texture)
	{
		ImageFileManager.SaveTextureToDisk(savePath, textureID + PNG_EXTENSION, texture);
	}

	/// <summary>
	/// The texture saved as savePath/textureID.png, or null when there is none.
	/// </summary>
	public static Texture2D LoadTextureFromDisk(string savePath, string textureID)
	{
		return ImageFileManager.LoadTextureFromDisk(savePath, textureID + PNG_EXTENSION);
	}
	#endregion
}
