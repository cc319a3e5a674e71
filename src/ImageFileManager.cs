using System.IO;
using UnityEngine;

/// <summary>
/// Textures kept as PNG files on the device: saved, loaded, renamed and deleted by folder and file
/// name.
/// </summary>
public static class ImageFileManager
{
	#region Public Methods
	/// <summary>
	/// Writes the texture as a PNG file, creating the folder if needed and replacing any file of
	/// that name.
	/// </summary>
	public static void SaveTextureToDisk(string path, string fileName, Texture2D texture)
	{
		Directory.CreateDirectory(path);
		File.WriteAllBytes(Path.Combine(path, fileName), texture.EncodeToPNG());
	}

	/// <summary>
	/// A new texture read from the PNG file, or null when there is no such file or it is not an
	/// image.
	/// </summary>
	public static Texture2D LoadTextureFromDisk(string path, string fileName)
	{
		string filePath = Path.Combine(path, fileName);
		if (!File.Exists(filePath))
		{
			return null;
		}

		Texture2D texture = new Texture2D(2, 2);
		if (!texture.LoadImage(File.ReadAllBytes(filePath)))
		{
			Debug.LogError("ImageFileManager: " + filePath + " is not an image.");
			Object.DestroyImmediate(texture);
			return null;
		}

		texture.name = Path.GetFileNameWithoutExtension(fileName);
		return texture;
	}

	/// <summary>
	/// Moves a file to a new folder and name, replacing what was there. A missing file is left
	/// alone.
	/// </summary>
	public static void RenameFileFromDisk(string oldPath, string oldFileName, string newPath, string newFileName)
	{
		string oldFilePath = Path.Combine(oldPath, oldFileName);
		if (!File.Exists(oldFilePath))
		{
			return;
		}

		Directory.CreateDirectory(newPath);
		File.Move(oldFilePath, Path.Combine(newPath, newFileName), true);
	}

	/// <summary>
	/// Deletes the file if it exists.
	/// </summary>
	public static void DeleteFileFromDisk(string path, string fileName)
	{
		string filePath = Path.Combine(path, fileName);
		if (File.Exists(filePath))
		{
			File.Delete(filePath);
		}
	}
	#endregion
}
