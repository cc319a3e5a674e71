using UnityEngine;

/// <summary>
/// Provides functionality for a coloring canvas with an overlay.
/// </summary>
public class ColoringOverlayCanvas : ColoringCanvas
{
	#region Public properties
	public Renderer OverlayRenderer
	{
		get { return m_Overlay; }
	}
	#endregion

	#region Serialized fields
	/// <summary>
	/// Color mask for the color pass. Optional.
	/// </summary>
	[SerializeField]
	protected Renderer m_Overlay;
	#endregion
	
	#region Monobehaviour methods
    
    /// <summary>
    /// Binds the canvas main texture as the overlay mask after base.Start, so the mask uses the
    /// texture present at that point.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        // Replace texture with the render textures
        if (m_Overlay != null && m_Overlay.material != null)
		{
			m_Overlay.material.SetTexture("_MaskTex", m_Renderer.material.GetTexture("_MainTex"));
		}
    }
    #endregion
}
