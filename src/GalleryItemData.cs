/*
 * Manages one gallery entry on disk under a Gallery folder in persistent data: a thumbnail PNG, a
 * full-resolution PNG and a small binary data file holding photo id, timestamp text and reveal
 * flag, all named by the item index. The parameter constructor takes fresh textures and values and
 * writes everything out. The index-only constructor rebuilds the item by reading just the data
 * file and leaves both textures to be loaded lazily by their getters. Setting a texture property
 * saves it and then destroys the in-memory copy, so the next read reloads from disk. Changing
 * ItemIndex renames all three files, and character, location and progression are parsed lazily
 * from the photo id.
 */
using TelraTia.Extensions;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class GalleryItemData
{
    //======================================================================
    #region CONSTANTS
    private const string THUMBNAIL_FILE_PATH = "Thumbnail_{0}.png"; //the filename contain the picture index

    public const string GALLERY_ITEM_DATA_INDEX_PARAM = "GALLERY_ITEM_DATA_INDEX_PARAM";
    /// <summary>
    /// These keys are looked up in the constructor's parameter dictionary by PostInit; any key that
    /// is absent falls back to null or empty values.
    /// </summary>
    public const string FULL_RESOLUTION_PARAM = "FULL_RESOLUTION_PARAM";
    public const string PHOTO_ID_PARAM = "PHOTO_ID";
    public const string PHOTO_TIME_STAMP_PARAM = "PHOTO_TIME_STAMP";

    private const string FULL_RESOLUTION_FILE_PATH = "FullResolution_{0}.png"; //the filename contain the picture index
    /// <summary>
    /// With index 3, the three files are Thumbnail_3.png, FullResolution_3.png and Data_3.bin.
    /// </summary>
    private const string GALLERY_ITEM_FILE_PATH = "Data_{0}.bin";

    /// <summary>
    /// Assigned in each constructor because it is built from Application.persistentDataPath at
    /// runtime.
    /// </summary>
    private readonly string GALLERY_PATH;
    #endregion


    //======================================================================
    #region MEMBERS
    //THUMBNAIL
    private int        m_ItemIndex;
    /// <summary>
    /// Usually null between uses, since the setter destroys the texture right after saving it and
    /// the getter reloads it on demand.
    /// </summary>
    private Texture2D    m_Thumbnail;

    //FULL RESOLUTION
    private Texture2D m_FullResolution;
    private string    m_PhotoId;
    private string    m_TimeStamp;

    private string    m_CharacterEnum;
    private string    m_LocationEnum;
    /// <summary>
    /// A value of -1 marks progression as not yet parsed; the other sentinel is an empty string for
    /// the character and location fields.
    /// </summary>
    private int       m_LocationProgression;

    private bool      m_HasBeenRevealed;
    #endregion


    //======================================================================
    #region INIT METHODS
    public GalleryItemData(int itemIndex, Texture2D thumbnail, Dictionary<string,object> parameters)
    {
        m_CharacterEnum = string.Empty;
        m_LocationEnum = string.Empty;
        m_LocationProgression = -1;
        // The path and index must be set before PostInit, because every save names its file from
        // GALLERY_PATH and m_ItemIndex.
        GALLERY_PATH = Path.Combine(Application.persistentDataPath, "Gallery");
        
        m_ItemIndex = itemIndex;
        // The setter saves the PNG and then destroys the given texture, so the caller must not use
        // it after this call.
        Thumbnail = thumbnail; //will save the thumbnail
        PostInit(parameters); //will init and save the data
    }
    public GalleryItemData(int itemIndex) //internal init when we want to re-create the item from the disk rather than in the very first creation
    {
        m_CharacterEnum = string.Empty;
        m_LocationEnum = string.Empty;
        m_LocationProgression = -1;
        GALLERY_PATH = Path.Combine(Application.persistentDataPath, "Gallery");

        m_ItemIndex = itemIndex;
        m_Thumbnail = null;
        // If Data_N.bin is missing, LoadData returns early and the photo id and timestamp stay
        // null.
        PostLoad(); //will load the data
    }
    #endregion


    //======================================================================
    #region PROPERTIES
    public int ItemIndex
    {
        get { return m_ItemIndex; }
        set 
        {
            if(m_ItemIndex != value)
            {
                // The files are renamed before the field changes, so if renaming throws, the index
                // still matches the files on disk.
                RenameItem(m_ItemIndex, value);
                m_ItemIndex = value;
            }
        }
    }
    public Texture2D Thumbnail //when get, we load the texture. when set, we save the texture automatically
    {
        get 
        {
            if(m_Thumbnail == null)
            {
                // If loading yields nothing, the getter returns null and tries again on the next
                // read.
                LoadThumbnail();
            }
            return m_Thumbnail; 
        } 
        private set
        {
            m_Thumbnail = value;
            // The texture is saved and then destroyed, so memory holds no copy; assigning null
            // saves nothing and leaves the old file in place.
            SaveThumbnail();
            CleanThumbnail();
        }
    }


    //---------------------
    //Specific Fullresolution getters
    public string PhotoId
    {
        get {return m_PhotoId;}
        private set 
        {
            // A null value is stored as an empty string.
            if(m_PhotoId != value) { m_PhotoId = (value == null ? string.Empty : value); }
        }
    }
    public Texture2D FullResolution //we load this texture only when we need to show it
    {
        get 
        { 
            if(m_FullResolution == null)
            {
                LoadFullResolution();
            }
            return m_FullResolution; 
        }
        private set
        {
            m_FullResolution = value;
            SaveFullResolution();
            CleanFullResolution();
        }
    }
    public string CharacterEnum
    {
        get
        {
            if(string.IsNullOrEmpty(m_CharacterEnum))
            {
                // Parsing repeats on every read while the field is still empty, for example when
                // the id does not split into exactly three parts.
                ExtractInformationFromPhotoId();
            }
            return m_CharacterEnum;
        }
    }
    public string LocationEnum
    {
        get
        {
            if(string.IsNullOrEmpty(m_LocationEnum))
            {
                ExtractInformationFromPhotoId();
            }
            return m_LocationEnum;
        }
    }
    public int LocationProgression
    {
        get
        {
            if(m_LocationProgression == -1)
            {
                ExtractInformationFromPhotoId();
            }
            return m_LocationProgression;
        }
    }
    public DateTime TimeStamp
    {
        // The stored text is parsed with the current culture each time this property is read.
        get { return Convert.ToDateTime(m_TimeStamp); }
    }

    //Reveal-specific methods
    public bool HasBeenRevealed 
    { 
        get {return m_HasBeenRevealed;} 
        set 
        {
            m_HasBeenRevealed = value;
            // Each assignment rewrites the whole data file, even when the value is unchanged.
            SaveData();
        }
    } //will reveal the pic. //this value will be false when we update the timestamp (update means we want a previously revealed picture to be re-revealed)
    #endregion


    //======================================================================
    #region GENERAL
    ~GalleryItemData()
    {
    }


    //================================
    //Thumbnail-related general methods
    public bool Exist()
    {
        // Only the thumbnail file decides whether the item exists; the full-resolution and data
        // files are not checked.
        string path = Path.Combine(GALLERY_PATH, string.Format(THUMBNAIL_FILE_PATH, m_ItemIndex));
        return File.Exists(path);
    }
    #endregion


    //======================================================================
    #region THUMBNAIL MANIPULATION
    public bool LoadThumbnail(bool reload = false)
    {
        if(m_Thumbnail == null || reload)
        {
            // Destroying the current texture first keeps a reload from leaking the texture it
            // replaces.
            CleanThumbnail();
            m_Thumbnail = ImageFileManager.LoadTextureFromDisk(GALLERY_PATH, string.Format(THUMBNAIL_FILE_PATH, m_ItemIndex));
        }

        return m_Thumbnail != null;
    }
    public void DeleteItem()
    {
        // The thumbnail is deleted here, and PostDeleteItem deletes the full-resolution and data
        // files, so all three files go.
        CleanThumbnail();
        ImageFileManager.DeleteFileFromDisk(GALLERY_PATH, string.Format(THUMBNAIL_FILE_PATH, m_ItemIndex));
        PostDeleteItem();
    }
    public void CleanItem()
    {
        // This frees the in-memory textures only; the files on disk stay.
        CleanThumbnail();
        PostCleanItem();
    }

    private void SaveThumbnail()
    {
        if(m_Thumbnail != null)
        {
            ImageFileManager.SaveTextureToDisk(GALLERY_PATH, string.Format(THUMBNAIL_FILE_PATH, m_ItemIndex), m_Thumbnail);
        }
    }
    private void CleanThumbnail()
    {
        if(m_Thumbnail != null)
        {
            UnityEngine.Object.DestroyImmediate(m_Thumbnail);
            m_Thumbnail = null;
        }
    }
    private void RenameItem(int oldItemIndex, int newItemIndex)
    {
        ImageFileManager.RenameFileFromDisk(GALLERY_PATH, string.Format(THUMBNAIL_FILE_PATH, oldItemIndex), GALLERY_PATH, string.Format(THUMBNAIL_FILE_PATH, newItemIndex));
        PostRenameItem(oldItemIndex, newItemIndex);
    }
    #endregion


    //======================================================================
    #region PARTICULARITIES
    private void PostInit(Dictionary<string,object> parameters)
    {
        //Fullres
        if(parameters.ContainsKey(FULL_RESOLUTION_PARAM))
        {
            // If the value is not a Texture2D, the as cast gives null and nothing is saved.
            FullResolution = parameters[FULL_RESOLUTION_PARAM] as Texture2D;
        }
        else
        {
            FullResolution = null;
        }

        if(parameters.ContainsKey(PHOTO_ID_PARAM))
        {
            m_PhotoId = parameters[PHOTO_ID_PARAM].ToString();
        }
        else{
            m_PhotoId = "";
        }

        if(parameters.ContainsKey(PHOTO_TIME_STAMP_PARAM))
        {
            m_TimeStamp = parameters[PHOTO_TIME_STAMP_PARAM].ToString();
        }
        else{
            m_TimeStamp = "";
        }

        // A new item always starts unrevealed, whatever the parameters contain.
        m_HasBeenRevealed = false;

        SaveData();
    }
    private void PostLoad()
    {
        // Only the data file is read here; both textures load later through their getters.
        m_FullResolution = null;
        LoadData();
    }
    private void PostCleanItem()
    {
        CleanFullResolution();
    }
    private void PostDeleteItem()
    {
        CleanFullResolution();
        ImageFileManager.DeleteFileFromDisk(GALLERY_PATH, string.Format(FULL_RESOLUTION_FILE_PATH, m_ItemIndex));
        ImageFileManager.DeleteFileFromDisk(GALLERY_PATH, string.Format(GALLERY_ITEM_FILE_PATH, m_ItemIndex));

    }
    private void PostRenameItem(int oldItemIndex, int newItemIndex)
    {
        ImageFileManager.RenameFileFromDisk(GALLERY_PATH, string.Format(FULL_RESOLUTION_FILE_PATH, oldItemIndex), GALLERY_PATH, string.Format(FULL_RESOLUTION_FILE_PATH, newItemIndex));
        ImageFileManager.RenameFileFromDisk(GALLERY_PATH, string.Format(GALLERY_ITEM_FILE_PATH, oldItemIndex), GALLERY_PATH, string.Format(GALLERY_ITEM_FILE_PATH, newItemIndex));
    }

    //------------------------
    //Specific methods for Fullresolution textures
    public bool LoadFullResolution(bool reload = false)
    {
        if(m_FullResolution == null || reload)
        {
            CleanFullResolution();
            m_FullResolution = ImageFileManager.LoadTextureFromDisk(GALLERY_PATH, string.Format(FULL_RESOLUTION_FILE_PATH, m_ItemIndex));
        }

        return m_FullResolution != null;
    }
    public void CleanFullResolution()
    {
        if(m_FullResolution != null)
        {
            UnityEngine.Object.DestroyImmediate(m_FullResolution);
            m_FullResolution = null;
        }
    }
    #endregion


    //======================================================================
    #region ITEM DATA (anything but the pictures)
    public void SaveData()
    {
        string path = Path.Combine(GALLERY_PATH, string.Format(GALLERY_ITEM_FILE_PATH, m_ItemIndex));

        // OpenOrCreate does not truncate, so shorter new content leaves old bytes at the end;
        // LoadData reads only the three fields, so those bytes are ignored.
        using(var fs = File.Open(path, FileMode.OpenOrCreate))
        {
            using(var bw = new BinaryWriter(fs))
            {         
                // The write order (length-prefixed photo id, then timestamp, then a bool) must
                // match the read order in LoadData.
                bw.Write(m_PhotoId);
                bw.Write(m_TimeStamp);
                bw.Write(m_HasBeenRevealed);
            }
        } 
    }
    //Return the thumbnail and fullResTexture to manipulate them in order to avoid having GetComponent with RenderTexture in this class
    public void OverrideTextures(Texture2D thumbnailTexture, Texture2D fullResTexture, string newTimeStamp)
    {
        // Each setter saves and destroys the texture it receives, so the caller gives up both
        // textures.
        FullResolution = fullResTexture;
        Thumbnail = thumbnailTexture;
        SetTimeStamp (newTimeStamp);
    }
    public void GetCopyOfFullResTexture(ref Texture2D textureCopy)
    {
        // Instantiate makes an independent copy of the texture loaded from disk, and cleaning then
        // destroys the loaded one, so the caller holds the only copy in memory.
        textureCopy = UnityEngine.Object.Instantiate(FullResolution);
        CleanFullResolution();
    }
    private void SetTimeStamp(string newTimeStamp) //used to override the timestamp after revealing the pic. do not use HasBeenRevealed to avoid double-save
    {
        m_TimeStamp = newTimeStamp;
        // Writing the field directly, instead of through HasBeenRevealed, means only one save
        // covers both changes.
        m_HasBeenRevealed = false; //when we set a timestamp in the past, the pic will be qualified as new and reveal-able
        SaveData();
    }
    private void SaveFullResolution()
    {
        if(m_FullResolution != null)
        {
            ImageFileManager.SaveTextureToDisk(GALLERY_PATH, string.Format(FULL_RESOLUTION_FILE_PATH, m_ItemIndex), m_FullResolution);
        }
    }
    private void LoadData()
    {
        string path = Path.Combine(GALLERY_PATH, string.Format(GALLERY_ITEM_FILE_PATH, m_ItemIndex));

        // With no file present, the fields keep whatever values they already had.
        if(!File.Exists(path))
        {
            return;
        }

        using(var fs = File.Open(path, FileMode.Open))
        {
            using(var br = new BinaryReader(fs))
            {         
                m_PhotoId = br.ReadString();
                m_TimeStamp = br.ReadString();
                m_HasBeenRevealed = br.ReadBoolean();
            }
        }
    }

    //Get the character and location infos from the photo ID but create it only if necessary
    private void ExtractInformationFromPhotoId()
    {
        // For an id such as A_B_2, the split gives three parts: the first two are converted with
        // AssetNameToEnum, and the third gives a progression of 2.
        string[] tabParam = PhotoId.Split('_');
        if(tabParam.Length == 3)
        {
            m_CharacterEnum = tabParam[0].AssetNameToEnum();
            m_LocationEnum = tabParam[1].AssetNameToEnum();
            try 
            {
                m_LocationProgression = System.Convert.ToInt32(tabParam[2]);
            }
            catch(FormatException)
            {
            }
        }
    }
    #endregion
} //Class GalleryItemData
