using UnityEngine;

public class ColorRampSetter : MonoBehaviour 
{
    #region Constants
    protected const string DEFAULT_COLOR_RAMP_NAME = "Landano Studios/Color Ramp";
    #endregion
	
    #region Inspector Variables
    [SerializeField]
    protected Texture2D m_ColorRampTexture = null;
    #endregion

    #region Members
    protected Shader m_ColorRampShader = null;

    [SerializeField]
    protected string m_ColorRampName = DEFAULT_COLOR_RAMP_NAME;
    #endregion
	
    #region Unity API
    protected virtual void Start()
    {
        // Shader.Find returns null when the name is not found; SetColor then keeps each material's
        // own shader.
        m_ColorRampShader = Shader.Find(m_ColorRampName);
        UpdateRendererColors();
	}
    #endregion	
	
    #region UpdateColors
    public virtual void UpdateRendererColors()
    {
        Renderer rend = GetComponent<Renderer>();

        if (rend != null)
        {
            SetColor(rend, m_ColorRampTexture);
        }
    }

    public virtual void SetColor(Renderer rend, Texture2D color)
    {
        // Reading rend.material gives this renderer its own material instance, so other objects
        // are not changed.
        if (rend != null && rend.material != null)
        {
            // 2 - if the shading is incorrect, correct the shader by setting it to color ramp shader (only when we specify it)
            if (rend.material.shader != m_ColorRampShader && m_ColorRampShader != null)
            {
                rend.material.shader = m_ColorRampShader;
            }

            // 3 - update the color ramp
            if (rend.material.HasProperty("_RampTex"))
            {
                // The color parameter is applied; UpdateRendererColors passes the field
                // m_ColorRampTexture.
                rend.material.SetTexture("_RampTex", color);
            }
        }
    }
    #endregion
}
