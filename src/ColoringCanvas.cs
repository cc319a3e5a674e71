using System;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Touchable canvas that chooses shaders and brush colour from the selected tray item and tracks
/// the touch in world space.
/// </summary>
public class ColoringCanvas : TouchableCanvas
{
	public enum eBrushType
	{
		LINE,
		GLITTER,
		STAMP,
		ERASER
	}
	
	public const float TOUCH_THRESHOLD = 0.1f;
	protected const float ERASER_DEFAULT_SCALE = 1.0f;
	
	/// <summary>
	/// The texture used to define the eraser size and shape.
	/// </summary>
	[SerializeField]
	public Texture2D m_EraserTexture;
	
	/// <summary>
	/// The normal vertex shader source code for pen rendering.
	/// </summary>
	[SerializeField]
	public TextAsset m_NormalVertexShaderSource;
	
	/// <summary>
	/// The normal fragment shader source code for pen rendering.
	/// </summary>
	[SerializeField]
	public TextAsset m_NormalFragmentShaderSource;
	
	/// <summary>
	/// The glitter vertex shader source code for the glitter pen rendering.
	/// </summary>
	[SerializeField]
	public TextAsset m_GlitterVertexShaderSource;
	
	/// <summary>
	/// The glitter fragment shader source code used for the glitter pen rendering.
	/// </summary>
	[SerializeField]
	public TextAsset m_GlitterFragmentShaderSource;
	
    protected eBrushType m_BrushType;
	
	public virtual eBrushType BrushType
	{
		get { return m_BrushType; }
		set
		{
			m_BrushType = value;
			UpdateBrushType();
		}
	}

    [SerializeField]
    public float m_TouchThreshold = TOUCH_THRESHOLD;
    
    [SerializeField]
    public float m_EraserScale = ERASER_DEFAULT_SCALE;
    
    protected Vector3 m_TouchPosition = Vector3.zero;
    
    public Vector3 TouchPosition
    {
        get
        {
            return m_TouchPosition;
        }
    }
	
	/// <summary>
	/// The distance since the player's touch/brush position was last updated when drawing on the canvas.
	/// </summary>
	protected float m_DistanceSinceLastRendering = 0.0f;
	
	/// <summary>
	/// The pastille that was last selected.
	/// </summary>
	protected ColoringStepScrollDataItem m_LastSelectedItem;
	
	/// <summary>
	/// Brush type is set after colour so UpdateBrushType sees the new colour. Scale converts world
	/// units to canvas pixels: a scale of 2 on a canvas of 1024 pixels drawn 8 units wide gives
	/// 256.
	/// </summary>
	public virtual void OnPastilleChanged(ColoringStepScrollDataItem colorData)
	{
		m_LastSelectedItem = colorData;
		BrushColor = colorData.Color;
		BrushTexture = colorData.BrushTexture;
		BrushType = colorData.BrushType;
		// Erase mode follows only the ERASER type; every other type draws.
		m_BrushMode = (BrushType == eBrushType.ERASER) ? eBrushMode.ERASE : eBrushMode.DRAW;
		BrushScale = colorData.BrushScale * (m_CanvasSize / m_Renderer.bounds.size.x);
	}
	
	/// <summary>
	/// STAMP has no case here, so choosing it keeps the current shader and colour.
	/// </summary>
	protected virtual void UpdateBrushType()
	{
		switch(m_BrushType)
		{
		case eBrushType.LINE:
		case eBrushType.ERASER:
			UpdateShader(m_NormalVertexShaderSource, m_NormalFragmentShaderSource);
			if (m_BrushType == eBrushType.ERASER)
			{
				// The eraser texture handles the opacity
				m_BrushColor = Color.white;
			}
			UpdateBrushColor();
			break;
		case eBrushType.GLITTER:
			UpdateShader(m_GlitterVertexShaderSource, m_GlitterFragmentShaderSource);
			// Glitter uniforms are set after the shader swap, since SetupShaders rebuilds
			// m_ShaderProgram.
			SetGlitterBrush(Color.white, m_BrushColor, m_BrushColor.Darken(0.3f));	// Brush color is used for outline color pass & center color is white (to allow blending with mask texture).
			break;
		}
	}

	/// <summary>
	/// Called when the brush/pen shader & rendering method needs to change.
	/// </summary>
	/// <param name="vertexShaderSource">The new vertex shader source code to use.</param>
	/// <param name="fragmentShaderSource">The new fragment shader source code to use.</param>
	protected virtual void UpdateShader(TextAsset vertexShaderSource, TextAsset fragmentShaderSource)
	{
		m_VertexShaderSource = vertexShaderSource;
		m_FragmentShaderSource = fragmentShaderSource;
		
		// Reinitializing the shaders
		m_IsOpenGLInitialized = false;
		SetupShaders();
		m_IsOpenGLInitialized = true;
	}
	
	/// <summary>
	/// Colours are sent premultiplied by alpha. The current program is read first and restored
	/// after, so other rendering keeps its own program bound.
	/// </summary>
	protected virtual void SetGlitterBrush(Color highlightColor, Color baseColor, Color outlineColor)
	{
		Int32 currentProgram;
		OpenGL.GetIntegerv(OpenGL.eGetPName.CurrentProgram, out currentProgram);

		OpenGL.UseProgram(m_ShaderProgram);
		OpenGL.Uniform4fv(m_ShaderProgram, "highlightColor", 1, new Vector4(highlightColor.r * highlightColor.a, highlightColor.g * highlightColor.a, highlightColor.b * highlightColor.a, highlightColor.a));
		OpenGL.Uniform4fv(m_ShaderProgram, "baseColor", 1, new Vector4(baseColor.r * baseColor.a, baseColor.g * baseColor.a, baseColor.b * baseColor.a, baseColor.a));
		OpenGL.Uniform4fv(m_ShaderProgram, "outlineColor", 1, new Vector4(outlineColor.r * outlineColor.a, outlineColor.g * outlineColor.a, outlineColor.b * outlineColor.a, outlineColor.a));
		OpenGL.UseProgram((uint) currentProgram);
	}
	
	/// <summary>
	/// The position is stored even when the canvas is disabled, so TouchPosition always reflects
	/// the latest touch.
	/// </summary>
	public override bool OnTouchBegan(TouchEvent evt)
    {
        // set our touch position
        m_TouchPosition = CameraManager.Instance.GUICamera.ScreenToWorldPoint(evt.position);
        
        // if our canvas is disabled then ignore touch
        if (IsEnabled == false)
        {
            return false;
        }
        
        return base.OnTouchBegan(evt);
    }
    
    public override void OnTouchMoved(TouchEvent evt)
	{
		// update our touch position
        m_TouchPosition = CameraManager.Instance.GUICamera.ScreenToWorldPoint(evt.position);
		
        base.OnTouchMoved(evt);
	}
}
