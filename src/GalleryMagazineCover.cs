/*
 * A gallery button that shows one photo's thumbnail and keeps its reveal children hidden until
 * that photo has been revealed. Initialize cleans any previously bound item, binds the new data
 * and sets the texture, and wires the press to ShowFullResolutionPhoto. Reveal plays every cached
 * reveal child and marks the data revealed. CleanMagazineCover drops the texture and data. The
 * nested comparer orders covers newest first by the bound item's timestamp.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GalleryMagazineCover : UIButton
{
    // Private references
    private string m_PhotoId;
    private GalleryItemData m_CurrentData;
    private GhoulleryReveal[] m_RevealObjects;

    // Component references
    [SerializeField]
    private MeshRenderer m_PhotoRenderer;
    [Header("Hint")]
    [SerializeField]
    private PulseObject m_PulseObject;

    // Property
    public string PhotoId
    {
        get { return m_PhotoId; }
    }
    public bool RequiresReveal
    {
        // False when no data is bound, so an empty cover never counts as waiting for a reveal.
        get { return (m_CurrentData != null && !m_CurrentData.HasBeenRevealed); }
    }

    protected override void Awake()
    {
        base.Awake();

        // Cached once; Hide and Reveal act on every reveal component found under this cover at
        // Awake, in active children only.
        m_RevealObjects = GetComponentsInChildren<GhoulleryReveal>();
    }

    // Set the renderer components settings based on the data
    public void Initialize(GalleryItemData galleryItemData)
    {
        // This acts on the item bound before, because m_CurrentData is only replaced further down.
        CleanCurrentData ();

        if(galleryItemData != null)
        {
            m_PhotoId = galleryItemData.PhotoId;
            // Reading .material gives this renderer its own material instance, so the thumbnail
            // does not spread to other covers sharing the material.
            m_PhotoRenderer.material.mainTexture = galleryItemData.Thumbnail;

            SetupButton();

            m_CurrentData = galleryItemData;

            // Hide unopened items initially
            if(!galleryItemData.HasBeenRevealed)
            {
                Hide();
            }
        }
        else 
        {
            // A cover with no matching gallery item stays hidden.
            Hide();
        }
    }

    public void StartHint()
    {
        m_PulseObject.StartPulse (0.0f);
    }
    
    public void Hide()
    {
        if(m_RevealObjects != null)
        {
            foreach(GhoulleryReveal revealObj in m_RevealObjects)
            {
                revealObj.Hide();
            }
        }
    }

    public void Reveal()
    {
        if (m_RevealObjects != null)
        {
            foreach(GhoulleryReveal revealObj in m_RevealObjects)
            {
                // An empty id leaves each reveal's stored object id unchanged, because
                // GhoulleryReveal.Reveal only overwrites it for a non-empty id.
                revealObj.Reveal(string.Empty);
            }
        }

        if (m_CurrentData != null)
        {
            // After this, RequiresReveal reads false for this cover.
            m_CurrentData.HasBeenRevealed = true;
        }
    }

    public void CleanMagazineCover()
    {
        m_PhotoId = string.Empty;
        if (m_PhotoRenderer != null)
        {
            m_PhotoRenderer.material.mainTexture = null;
        }
        // The item is cleaned while it is still referenced, then the reference is dropped.
        CleanCurrentData ();
        m_CurrentData = null;
    }

    // Buttons
    void SetupButton()
    {
        ButtonFiredResponse += ShowFullResolutionPhoto;
    }

    void CleanCurrentData()
    {
        if(m_CurrentData != null)
        {
            m_CurrentData.CleanItem();
        }
    }

    public void ShowFullResolutionPhoto()
    {
        // Display the magazine cover
        if (m_CurrentData != null)
        {
            // Trigger the sound
            AudioClip selectSound = Resources.Load("Audio/SFX/MHFF_GH_PhotoSelected", typeof(AudioClip)) as AudioClip;
            if (selectSound != null)
            {
                AudioManager.Instance.PlayUISFX(selectSound, true);
            }

            // Transition to the new flow
            Dictionary<string, object> galleryDataParams = new Dictionary<string, object>();
            // The popup accepts this value only as an int and passes it to GetGalleryItem to find
            // the item to show.
            galleryDataParams.Add("GALLERY_ITEM_DATA_INDEX_PARAM", m_CurrentData.ItemIndex);
            FlowManager.Instance.TriggerAction("GO_TO_MAGAZINE_COVER_POPUP", galleryDataParams);
        }
    }

    // Comparer to 2 items
    public class MagazineCoverComparer : IComparer<GalleryMagazineCover>
    {
        public int Compare(GalleryMagazineCover cover1, GalleryMagazineCover cover2)
        {
            DateTime timeNow = DateTime.UtcNow;

            // Covers with no data compare as equal, so they get no defined place among the dated
            // covers.
            if (cover1 == null || cover2 == null || cover1.m_CurrentData == null || cover2.m_CurrentData == null)
            {
                return 0;
            }

            // Both ages use the same timeNow, so comparing ages is the same as comparing
            // timestamps in reverse: the later stamp gives the smaller age and sorts first.
            if (cover1.m_CurrentData.TimeStamp == cover2.m_CurrentData.TimeStamp)
            {
                return 0;
            }

            // A smaller age means a newer photo, which returns -1. Example: ages 5s and 10s give -1,
            // so the 5s-old cover sorts ahead.
            return (timeNow - cover1.m_CurrentData.TimeStamp) < (timeNow - cover2.m_CurrentData.TimeStamp) ? -1 : 1;
        }
    }
}
