using UnityEngine;
using System;
using System.Collections.Generic;
using TelraTia.Extensions;

/// <summary>
/// Loads one character's cover prefab, fills its slots with saved photos and queues unrevealed ones
/// for reveal.
/// </summary>
public class GalleryPage : SubjectObserver 
{
    private const string MAGAZINE_COVER_PREFAB_PATH = "Prefabs/Ghoullery/";
    private const string MAGAZINE_COVER_PREFAB_SUFFIX = "MagazineCovers";

    // Private references
    private Transform m_MagazineCoversPage;
    private string m_CharacterName = string.Empty;
    private List<GalleryMagazineCover> m_MagazineCovers = new List<GalleryMagazineCover>();
    /// <summary>
    /// -1 until Load runs and again after Unload, so loops bounded by it do nothing then.
    /// </summary>
    private int m_MagazineCoversCount = -1;
    private List<GalleryMagazineCover> m_NewCoversRevealQueue = new List<GalleryMagazineCover>();
    
    // Editor references
    [SerializeField]
    private bool m_ShowPhotoShadows = false;

    // Cleanup
    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Unregister delegates
        for(int i = 0; i < m_MagazineCovers.Count; i++)
        {
            m_MagazineCovers[i].UnregisterObserver(this);
        }
    }

	// Load all pages at the start
	public void Load(string characterName)
	{
        m_CharacterName = characterName;

        // Instantiate the prefab under the character entry point
        GameObject magazineCoversPngsObj = Instantiate (Resources.Load(MAGAZINE_COVER_PREFAB_PATH + characterName + MAGAZINE_COVER_PREFAB_SUFFIX)) as GameObject;
		m_MagazineCoversPage = magazineCoversPngsObj.transform;
		m_MagazineCoversPage.parent = transform;
		m_MagazineCoversPage.localPosition = Vector3.zero;
		m_MagazineCoversPage.localEulerAngles = Vector3.zero;
		m_MagazineCoversPage.localScale = Vector3.one;
        
        // Add magazines to list
        m_MagazineCovers = new List<GalleryMagazineCover>(m_MagazineCoversPage.GetComponentsInChildren<GalleryMagazineCover>());
        // Three covers per location, so slots beyond NUMBER_OF_LOCATIONS * 3 have no photo id and
        // are disabled below.
        m_MagazineCoversCount = Mathf.Min(m_MagazineCovers.Count, GameConstants.NUMBER_OF_LOCATIONS * 3);

        if (m_MagazineCoversCount < m_MagazineCovers.Count)
        {
            // Disable magazines without entries
            for (int i = m_MagazineCoversCount; i < m_MagazineCovers.Count; i++)
            {
                m_MagazineCovers[i].gameObject.SetActive(false);
            }
        }

        // Initialize the magazine covers
        InitializeMagazineCovers();
	}

	// Unload all pages
	public void Unload()
	{
        // Clean the items and render textures
        foreach(GalleryMagazineCover magazineCover in m_MagazineCovers)
        {
            magazineCover.CleanMagazineCover();
        }
        m_MagazineCovers.Clear();
        m_MagazineCoversCount = -1;
        m_NewCoversRevealQueue.Clear();
        // Unload assumes Load ran; otherwise m_MagazineCoversPage is null here.
        Destroy(m_MagazineCoversPage.gameObject);
        m_MagazineCoversPage = null;
	}

    // Helpers
    public void StartHintOnMostRecentPhoto()
    {
        foreach (GalleryMagazineCover cover in m_MagazineCovers)
        {
            if (cover.PhotoId == GalleryItemManager.Instance.LastUsedPhotoId)
            {
                cover.StartHint();

                break;
            }
        }
    }

    /// <summary>
    /// Opens the popup for the cover matching the last used photo; only the first match is opened.
    /// </summary>
    public void AutoSelectCharacterPhoto()
    {
        // Loop through all covers to find the character photo for this character
        for (int index = 0; index < m_MagazineCoversCount; ++index)
        {
            // Check if this cover has the @character photo
            if (!string.IsNullOrEmpty(m_MagazineCovers[index].PhotoId))
            {
                // Compare the correct path
                if (m_MagazineCovers[index].PhotoId.CompareTo(GalleryItemManager.Instance.LastUsedPhotoId) == 0)
                { 
                    // If yes, AUTO SELECT THIS, no need for anything else anymore
                    m_MagazineCovers[index].ShowFullResolutionPhoto();

                    break;
                }
            }
        }
    }

    /// <summary>
    /// Reveals one queued cover per call and returns false once the queue is empty, so the caller
    /// can step through reveals.
    /// </summary>
    public bool RevealNextPhoto()
    {
        if (m_NewCoversRevealQueue == null || m_NewCoversRevealQueue.Count == 0)
        {
            // No new covers to reveal
            return false;
        }

        m_NewCoversRevealQueue[0].Reveal();
        m_NewCoversRevealQueue.RemoveAt(0);

        // New cover has been revealed
        return true;
    }

    // Show magazine covers based on our category param
    void InitializeMagazineCovers()
    {
        for (int i = 0; i < m_MagazineCoversCount; i++)
        {
            GalleryItemData data = null;
            // Slot i maps to location i / 3 and photo i % 3. Example: i = 7 gives location order
            // entry 2, photo index 1.
            string locationEnumName = GameConstants.LOCATION_ORDER[Mathf.FloorToInt(i / 3)].ToString().EnumToAssetName();
            string photoLocationIndex = (i % 3).ToString();
            // The id is Character_Location_Index and must match PhotoId as stored by the gallery
            // manager.
            string photoUID = m_CharacterName + "_" + locationEnumName + "_" + photoLocationIndex;

            // Check if the photo is in our gallery list
            foreach(GalleryItemData galleryItemData in GalleryItemManager.Instance.GalleryItems)
            {
                // No break, so with duplicate ids the last matching item wins.
                if (galleryItemData.PhotoId == photoUID)
                {
                    data = galleryItemData; 
                }
            }

            m_MagazineCovers[i].Initialize(data);
            EnablePhotoShadow(m_MagazineCovers[i].transform);

            if (data != null && !data.HasBeenRevealed)
            {
                // Add the magazine cover reveal to the queue of objects to reveal
                m_NewCoversRevealQueue.Add(m_MagazineCovers[i]);
            }
        }

        // Newest photos end up at the front of the queue and are revealed first.
        m_NewCoversRevealQueue.Sort(new GalleryMagazineCover.MagazineCoverComparer());
    }

    void EnablePhotoShadow(Transform magazineCover)
    {
        // Each cover prefab must contain these child paths, or Find returns null and this throws.
        Renderer photoHolder = magazineCover.Find("MissingPhotoShadowAnchor").GetComponent<Renderer>();
        Renderer photoHolderShadow = magazineCover.Find("MissingPhotoShadowAnchor/MissingPhotoShadow").GetComponent<Renderer>();

        photoHolder.enabled = !m_ShowPhotoShadows;
        photoHolderShadow.enabled = m_ShowPhotoShadows;
    }
}
