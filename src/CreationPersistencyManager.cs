using System.IO;
using UnityEngine;

/// <summary>
/// The player's sticker creations, kept on the device in numbered slots under
/// persistentDataPath/Creations. A slot holds the creation's XML, its thumbnail and its background
/// (PNG); a slot is in use when its XML file exists.
/// </summary>
public static class CreationPersistencyManager
{
	#region Constants
	private const string CREATIONS_FOLDER = "Creations";
	private const string CREATION_XML_FILE = "Creation_{0}.xml";
	private const string CREATION_THUMBNAIL_FILE = "CreationThumbnail_{0}.png";
	private const string CREATION_BACKGROUND_FILE = "CreationBackground_{0}.png";
	#endregion

	#region Fields
	/// <summary>
	/// The number of slots (0 to m_MaximumCreations - 1). A slot lookup that finds none returns
	/// this value.
	/// </summary>
	public static int m_MaximumCreations = 10;
	#endregion

	#region Properties
	private static string CreationsPath
	{
		get { return Path.Combine(Application.persistentDataPath, CREATIONS_FOLDER); }
	}
	#endregion

	#region Slots
	/// <summary>
	/// The lowest slot not in use, or m_MaximumCreations when all are.
	/// </summary>
	public static int GetFirstEmptyCreationSlot()
	{
		for (int slot = 0; slot < m_MaximumCreations; ++slot)
		{
			if (!IsSlotUsed(slot))
			{
				return slot;
			}
		}

		return m_MaximumCreations;
	}

	/// <summary>
	/// The slot saved last (its XML written most recently; on a tie the higher slot), or
	/// m_MaximumCreations when no slot is in use.
	/// </summary>
	public static int GetLastCreationSlot()
	{
		int lastSlot = m_MaximumCreations;
		System.DateTime lastWriteTime = System.DateTime.MinValue;

		for (int slot = 0; slot < m_MaximumCreations; ++slot)
		{
			if (IsSlotUsed(slot))
			{
				System.DateTime writeTime = File.GetLastWriteTimeUtc(XmlFilePath(slot));
				if (lastSlot == m_MaximumCreations || writeTime >= lastWriteTime)
				{
					lastSlot = slot;
					lastWriteTime = writeTime;
				}
			}
		}

		return lastSlot;
	}

	/// <summary>
	/// Deletes the slot's three files; the slot becomes empty.
	/// </summary>
	public static void DeleteCreationToDisk(int creationId)
	{
		ImageFileManager.DeleteFileFromDisk(CreationsPath, string.Format(CREATION_XML_FILE, creationId));
		ImageFileManager.DeleteFileFromDisk(CreationsPath, string.Format(CREATION_THUMBNAIL_FILE, creationId));
		ImageFileManager.DeleteFileFromDisk(CreationsPath, string.Format(CREATION_BACKGROUND_FILE, creationId));
	}
	#endregion

	#region Saving
	/// <summary>
	/// Writes the creation's XML; this is what marks the slot as used.
	/// </summary>
	public static void SaveCreationXMLToDisk(int creationId, string creationXML)
	{
		Directory.CreateDirectory(CreationsPath);
		File.WriteAllText(XmlFilePath(creationId), creationXML);
	}

	/// <summary>
	/// Writes the thumbnail; a null texture leaves the slot without one.
	/// </summary>
	public static void SaveCreationThumbnailToDisk(int creationId, Texture2D thumbnail)
	{
		SaveTexture(string.Format(CREATION_THUMBNAIL_FILE, creationId), thumbnail);
	}

	/// <summary>
	/// Writes the background; a null texture leaves the slot without one.
	/// </summary>
	public static void SaveCreationBackgroundToDisk(int creationId, Texture2D background)
	{
		SaveTexture(string.Format(CREATION_BACKGROUND_FILE, creationId), background);
	}
	#endregion

	#region Loading
	/// <summary>
	/// The creation's XML, or an empty string for an empty slot.
	/// </summary>
	public static string GetCreationXML(int creationId)
	{
		return IsSlotUsed(creationId) ? File.ReadAllText(XmlFilePath(creationId)) : string.Empty;
	}

	/// <summary>
	/// A new texture of the slot's thumbnail, or null when it has none.
	/// </summary>
	public static Texture2D GetCreationThumbnailTexture2D(int creationId)
	{
		return ImageFileManager.LoadTextureFromDisk(CreationsPath, string.Format(CREATION_THUMBNAIL_FILE, creationId));
	}

	/// <summary>
	/// A new texture of the slot's background, or null when it has none.
	/// </summary>
	public static Texture2D GetCreationBackgroundTexture2D(int creationId)
	{
		return ImageFileManager.LoadTextureFromDisk(CreationsPath, string.Format(CREATION_BACKGROUND_FILE, creationId));
	}
	#endregion

	#region Private Methods
	private static string XmlFilePath(int creationId)
	{
		return Path.Combine(CreationsPath, string.Format(CREATION_XML_FILE, creationId));
	}

	private static bool IsSlotUsed(int creationId)
	{
		return File.Exists(XmlFilePath(creationId));
	}

	/// <summary>
	/// Saves the texture, or deletes an older file of that name when there is no texture, so a
	/// slot never shows a picture from an earlier creation.
	/// </summary>
	private static void SaveTexture(string fileName, Texture2D texture)
	{
		if (texture != null)
		{
			ImageFileManager.SaveTextureToDisk(CreationsPath, fileName, texture);
		}
		else
		{
			ImageFileManager.DeleteFileFromDisk(CreationsPath, fileName);
		}
	}
	#endregion
}
