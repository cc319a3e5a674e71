/*
 * A popup view that shows the full-resolution photo of one gallery item, picked by the int index
 * passed under GALLERY_ITEM_DATA_INDEX_PARAM, with localized character and location names and the
 * character's icon. On load it activates only the chosen layout, fills the photo anchors, and
 * pulses the back button after a delay. The save button renders m_PhotoCamera into a texture sized
 * by RenderToTextureWidth and RenderToTextureHeight, hands it to the sharing controller, and logs
 * first the tap and then the save result to telemetry.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using TelraTia.Extensions;

public class GhoulleryPopupView : View
{
    private const string ICON_SPRITE_ID_SUFFIX = "Symbol";
    /// <summary>
    /// The height is fixed at 768. Most widths below equal 768 times their aspect ratio, for
    /// example 768 × 3/4 = 576 and 768 × 3/2 = 1152.
    /// </summary>
    private const int PHOTO_HEIGHT = 768;
    private const int PHOTO_WIDTH_9_16 = 432;
    private const int PHOTO_WIDTH_3_4 = 576;
    private const int PHOTO_WIDTH_2_3 = 512;
    private const int PHOTO_WIDTH_16_9 = 1360;
    private const int PHOTO_WIDTH_4_3 = 1024;
    private const int PHOTO_WIDTH_3_2 = 1152;

    private const float INTIAL_PULSE_DELAY = 6.0f;

    /// <summary>
    /// This is static because the static width property reads it, so its value is shared by every
    /// instance.
    /// </summary>
    private static bool m_IsPortrait = false;

    public static int RenderToTextureHeight
    {
        get { return PHOTO_HEIGHT; }
    }

    public static int RenderToTextureWidth
    {
        get {
            // For example, a 16:9 screen in landscape gives 1360, so the saved texture is
            // 1360×768. Ratios not listed fall back to the 4:3 pair.
            switch (ScaleToDevice.ScreenRatio)
            {
                case ScaleToDevice.eScreenRatio.iPad_4_3:
                {
                    return m_IsPortrait ? PHOTO_WIDTH_3_4 : PHOTO_WIDTH_4_3;
                }
                case ScaleToDevice.eScreenRatio.iPhone_16_9:
                {
                    return m_IsPortrait ? PHOTO_WIDTH_9_16 : PHOTO_WIDTH_16_9;
                }
                case ScaleToDevice.eScreenRatio.iPhone_3_2:
                {
                    return m_IsPortrait ? PHOTO_WIDTH_2_3 : PHOTO_WIDTH_3_2;
                }
                default:
                {
                    return m_IsPortrait ? PHOTO_WIDTH_3_4 : PHOTO_WIDTH_4_3;
                }
            }
        }
    }

    // Buttons
    [SerializeField]
    private GalleryActionButton m_SaveButton = null;

    // Textures
    [SerializeField]
    private Camera m_PhotoCamera = null;

    [SerializeField]
    [Header("Photo Slots")]
    private MeshRenderer m_AlbumPhotoAnchor;
    [SerializeField]
    private MeshRenderer[] m_OffscreenPhotoAnchors;
    private Texture2D m_AlbumPhoto;
    private GalleryItemData m_CurrentCover;

    [SerializeField]
    [Header("Photo Headers")]
    private TextMesh[] m_CharacterName;
    [SerializeField]
    private TextMesh[] m_LocationName;
    [SerializeField]
    private BudgeSprite[] m_CharacterIcon;

    [SerializeField]
    private int m_LayoutIndex = 0;
    [SerializeField]
    private GameObject[] m_Layouts;

    [Header("Effect")]
    [SerializeField]
    private PulseObject m_BackButtonPulse;

    // Bind ourselves the delegate and get the right idx photo
    public override void OnViewLoaded(Dictionary<string, object> parameters)
    {
        // Update shared elements and setup buttons
        base.OnViewLoaded(parameters);

        SetupButtons();

        // Only the layout at m_LayoutIndex ends up active. SetActive is called only when a
        // layout's state differs from the one wanted.
        for (int idx = 0; idx < m_Layouts.Length; ++idx)
        {
            if (idx == m_LayoutIndex)
            {
                if (!m_Layouts[idx].activeSelf)
                {
                    m_Layouts[idx].SetActive(true);
                }
            }
            else if (m_Layouts[idx].activeSelf)
            {
                m_Layouts[idx].SetActive(false);
            }
        }

        // Get the data we need to display a specific magazine cover
        if (parameters.ContainsKey("GALLERY_ITEM_DATA_INDEX_PARAM") && parameters["GALLERY_ITEM_DATA_INDEX_PARAM"] is int)
        {
            m_CurrentCover = GalleryItemManager.Instance.GetGalleryItem((int)parameters["GALLERY_ITEM_DATA_INDEX_PARAM"]);

            if (m_CurrentCover != null)
            {
                // Display the magazine cover
                DisplayMagazineCover();

                // Change new flag on new photo
                if (GalleryItemManager.Instance.LastUsedPhotoId.CompareTo(m_CurrentCover.PhotoId) == 0)
                {
                    // This runs only when the opened item is the most recently used photo.
                    GalleryItemManager.Instance.OnNewestPhotoViewed();
                }
            }
        }

        // Pulse back button after a delay
        m_BackButtonPulse.StartPulse(INTIAL_PULSE_DELAY);
    }

    // Button init
    void SetupButtons()
    {
        m_SaveButton.ButtonFiredResponse += OnSaveButtonFired;
    }

    // Save button
    void OnSaveButtonFired()
    {
        StartCoroutine(SavePhotoToLibrary());

        // The button is disabled at once, before the coroutine resumes, so a second tap cannot
        // start another save in the meantime.
        m_SaveButton.ToggleButtonActive(false);
    }

    // Turn off UI and save the photo as a texture
    IEnumerator SavePhotoToLibrary()
    {
        // Waiting until the frame has finished rendering lets the camera render into the texture
        // after the current frame is drawn.
        yield return new WaitForEndOfFrame();

        if (m_PhotoCamera != null)
        { 
            Texture2D magazinePhoto = ImageManager.RenderToTexture(m_PhotoCamera, RenderToTextureWidth, RenderToTextureHeight, TextureFormat.RGB24, RenderTextureFormat.Default);

            // Subscribed on each save and removed again by the result it is waiting for.
            SharingManager.Instance.m_SharingResult += PictureSaved;
            SharingController.AddToPhotoLibrary(magazinePhoto, "EMAIL_ATTACHMENT_NAME");
            Telemetry.Gallery_SavetoDevice("Tapped");
        }
    }

    // Log the save result
    void PictureSaved(SharingManager.sSharingDelegate result)
    {
        // The handler removes itself, so each subscription made by a save handles exactly one
        // result.
        SharingManager.Instance.m_SharingResult -= PictureSaved;
        Telemetry.Gallery_SavetoDevice(result.ToString());
    }

    void ToggleGalleryActionButtons(bool enabled)
    {
        if (m_SaveButton != null)
        {
            m_SaveButton.ToggleButtonActive(enabled);
        }
    }

    // Takes the magazine cover and displays it onscreen
    void DisplayMagazineCover()
    {
        string characterEnum = m_CurrentCover.CharacterEnum;
        string locationEnum = m_CurrentCover.LocationEnum;

        // Set the texture for the photo anchors
        m_CurrentCover.GetCopyOfFullResTexture(ref m_AlbumPhoto);
        m_AlbumPhotoAnchor.material.mainTexture = m_AlbumPhoto;

        foreach (MeshRenderer photoAnchor in m_OffscreenPhotoAnchors)
        {
            photoAnchor.material.mainTexture = m_AlbumPhoto;
        }

        // Character / Location Name
        GenericFunctions.UpdateTextAndShadowMeshes(m_CharacterName, LocalizationManager.Instance.GetLocalizedString(GameConstants.LOCALIZED_CHAR_NAME_PREFIX + characterEnum));
        // Each localization key is a prefix followed by the item's enum string. Both text arrays
        // get the result through the shared text-and-shadow helper.
        GenericFunctions.UpdateTextAndShadowMeshes(m_LocationName, LocalizationManager.Instance.GetLocalizedString(GameConstants.LOCALIZED_LOCATION_NAME_PREFIX + locationEnum));

        // Display character icon
        if (m_CharacterIcon != null)
        {
            // The sprite id is the character enum's asset name followed by "Symbol". Every icon in
            // the array switches to that same sprite.
            string spriteId = characterEnum.EnumToAssetName() + ICON_SPRITE_ID_SUFFIX;
            foreach (BudgeSprite icon in m_CharacterIcon)
            {
                icon.SwitchSprite(spriteId);
            }
        }
    }
}
