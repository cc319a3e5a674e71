using UnityEngine;

/// <summary>
/// Shifts an object with the render size so its offset from centre scales with the capture width
/// and height.
/// </summary>
public class RepositionToOffsetAnchor : MonoBehaviour 
{
    // Editor references
    [SerializeField]
    private Vector2 m_DefaultSize = new Vector2(576f, 768f);

    // Private references
    private Vector3 m_StartPosition = Vector3.zero;

    void Awake()
    {
        // Store initial position so that position offset can be recalculated
        m_StartPosition = transform.localPosition;
    }

    // Do the work to move the letterbox to the right position
    void Update()
    {
        // Example: width 1024 against 576 gives scale 1.78, so x moves by 0.78 of its start value.
        float scaleX = GhoulleryPopupView.RenderToTextureWidth / m_DefaultSize.x;
        float scaleY = GhoulleryPopupView.RenderToTextureHeight / m_DefaultSize.y;

        Vector3 position = Vector3.zero;
        position.x = m_StartPosition.x * (scaleX -1f);
        position.y = m_StartPosition.y * (scaleY - 1f);

        // Recomputed each frame from the stored start, so offsets never accumulate.
        transform.localPosition = m_StartPosition + position;
    }
}
