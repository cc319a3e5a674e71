using UnityEngine;


public class PhotoShootPhoto : MonoBehaviour
{
    private const string MATERIAL_TEXTURE_PROPERTY_NAME = "_MainTex";

    private const string MATERIAL_PATH = "Materials/PhotoShoot/PhotoMaterial";


    [Header("Mesh Renderer")]
    [SerializeField]
    private MeshRenderer m_PhotoMeshRenderer = null;

    private Material m_PhotoMaterial = null;

    public MeshRenderer PhotoMesh { get { return m_PhotoMeshRenderer; } }

    public void Initialize()
    {
        // A copied material per photo, so setting one photo's texture does not change the others
        // sharing the asset. It is this photo's own, and goes with it.
        m_PhotoMaterial = Instantiate(Resources.Load(MATERIAL_PATH)) as Material;
        m_PhotoMeshRenderer.material = m_PhotoMaterial;
    }

    private void OnDestroy()
    {
        Destroy(m_PhotoMaterial);
    }

    public void SetPhoto(Texture2D photoToSet)
    {
        m_PhotoMeshRenderer.material.SetTexture(MATERIAL_TEXTURE_PROPERTY_NAME, photoToSet);
    }
}
