/*
 * Holds one sticker creation in static state shared across the app: three textures and an XML
 * string. Each texture setter destroys the texture it replaces, so assigning a new value or null
 * frees the previous one, and Clear relies on this to release all three textures. LoadData fills
 * this state from a stored slot through CreationPersistencyManager, and SaveData writes it back to
 * a slot. The slot helpers first pick a slot, treating a result equal to m_MaximumCreations as
 * meaning no usable slot was found.
 */
using UnityEngine;

public class StickerGameCreationData
{
    private static Texture2D    m_BackgroundTexture  ;
    private static Texture2D    m_CreationAsTexture  ;
    private static Texture2D    m_CreationThumbnailAsTexture  ;
    private static string       m_CreationAsXML = string.Empty;

    public static Texture2D BackgroundTexture
    {		
		get 
        { 
			return m_BackgroundTexture; 
        }

		set 
        {
			// The previous texture is destroyed before the field is replaced, so whatever is
			// assigned here becomes owned by this class and must not be destroyed elsewhere.
			if (m_BackgroundTexture != null) 
            {
				GameObject.Destroy (m_BackgroundTexture);
            }
			m_BackgroundTexture = value; 
        }
	}

    public static Texture2D CreationAsTexture
    {		
		get 
        { 
			return m_CreationAsTexture; 
        }

		set 
        {
			if (m_CreationAsTexture != null) 
            {
				GameObject.Destroy (m_CreationAsTexture);
            }
			m_CreationAsTexture = value; 
        }
	}

    public static Texture2D CreationThumbnailAsTexture
    {		
		get 
        { 
			return m_CreationThumbnailAsTexture; 
        }

		set 
        {
			if (m_CreationThumbnailAsTexture != null) 
            {
				GameObject.Destroy (m_CreationThumbnailAsTexture);
            }
			m_CreationThumbnailAsTexture = value; 
        }
	}

    public static string CreationAsXML
    {		
		get 
        { 
			return m_CreationAsXML;
        }

		set 
        {
			m_CreationAsXML = value; 
        }
	}

    public static void Clear()
    {
        BackgroundTexture = null;
        CreationAsTexture = null;
        CreationThumbnailAsTexture = null;
    }

    public static bool LoadDataFromLastCreationSlot()
    {
        int slotId = CreationPersistencyManager.GetLastCreationSlot ();
        // A result equal to m_MaximumCreations means there is no last slot, so nothing is loaded
        // and false is returned.
        if( slotId == CreationPersistencyManager.m_MaximumCreations)
        {
            return false;
        }
        LoadData (slotId);
        return true;
    }

    public static void LoadData(int creationId)
    {
        BackgroundTexture = CreationPersistencyManager.GetCreationBackgroundTexture2D (creationId);
        CreationAsTexture = CreationPersistencyManager.GetCreationThumbnailTexture2D (creationId);
        CreationAsXML = CreationPersistencyManager.GetCreationXML (creationId);
    }

    public static void SaveData(int creationId)
    {
        CreationPersistencyManager.SaveCreationBackgroundToDisk(creationId, StickerGameCreationData.BackgroundTexture);
        CreationPersistencyManager.SaveCreationThumbnailToDisk (creationId, StickerGameCreationData.CreationThumbnailAsTexture);
        CreationPersistencyManager.SaveCreationXMLToDisk (creationId, StickerGameCreationData.CreationAsXML);
    }

    public static bool SaveDataInFirstEmptyCreationSlot(bool removeOlderIfFull = true)
    {
        int slot = CreationPersistencyManager.GetFirstEmptyCreationSlot();
        // A result equal to m_MaximumCreations means every slot is full; with removeOlderIfFull,
        // slot 0 is deleted to make room, otherwise nothing is saved.
        if (slot == CreationPersistencyManager.m_MaximumCreations)
        {
            if (removeOlderIfFull)
            {
                CreationPersistencyManager.DeleteCreationToDisk(0);
            }
            else
            {
                return false;
            }
        }
        // The search is repeated because slot 0 may have just been deleted above.
        slot = CreationPersistencyManager.GetFirstEmptyCreationSlot();
        SaveData(slot);
        return true;
    }

}
