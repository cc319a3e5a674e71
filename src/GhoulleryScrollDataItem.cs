/*
 * Shows the last gallery photo on a magazine-cover quad that is always scaled to 1366×768 units,
 * even when no photo exists.
 */
using UnityEngine;

public class GhoulleryScrollDataItem : ScrollDataItem
{
    private const float PHOTO_SCALE = 1;

    [Header("Gallery Texture")]

    [SerializeField]
    private MeshRenderer m_MagazineCover;

    private static Vector2 MAIN_TEX_OFFSET = new Vector2(0, 0.24f);

    public void Initialize ()
    {
        SetupMagazineCover();
    }

    private void SetupMagazineCover()
    {
        Texture2D tex = null;
        // GetLastPhotoTaken fills tex through the ref parameter. If it stays null, the cover keeps
        // its current material texture but is still resized.
        GalleryItemManager.Instance.GetLastPhotoTaken(ref tex);
        
        m_MagazineCover.transform.localScale = new Vector3(1366, 768, 1) * PHOTO_SCALE;// Gallery default size

        if (tex != null)
        {
            m_MagazineCover.material.mainTexture = tex;
            // Shifts the photo's UVs up by 0.24 on the main texture slot.
            m_MagazineCover.material.SetTextureOffset("_MainTex", MAIN_TEX_OFFSET);
        }
    }
}
