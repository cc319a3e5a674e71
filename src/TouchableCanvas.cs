using UnityEngine;

/// <summary>
/// A surface painted with the finger. Its renderer shows CanvasTexture, a transparent texture
/// m_CanvasSize pixels wide; a touch on its collider stamps the brush texture (its alpha is the
/// brush shape), BrushScale pixels wide, along the finger's path: in DRAW mode the brush colour
/// is laid over the canvas, in ERASE mode the brush takes the paint away. The brush shader program
/// and its colour uniform go through OpenGL. Observers are told TOUCH_BEGAN, TOUCH_MOVED and
/// TOUCH_ENDED (a cancelled touch ends the stroke too).
/// </summary>
public class TouchableCanvas : SubjectObserver, ITouchable
{
	public enum eBrushMode
	{
		DRAW,
		ERASE
	}

	#region Consts
	protected const float DEFAULT_CANVAS_SIZE = 512f;
	protected const float DEFAULT_BRUSH_SCALE = 32f;
	protected const string MAIN_TEXTURE_PROPERTY = "_MainTex";
	protected const string BRUSH_COLOR_UNIFORM = "brushColor";
	/// <summary>
	/// Stamps along a stroke are this share of the brush width apart.
	/// </summary>
	protected const float STAMP_SPACING = 0.25f;
	#endregion

	#region Serialized Fields
	[SerializeField]
	public Renderer m_Renderer;

	/// <summary>
	/// Width of the canvas texture in pixels; its height follows the renderer's proportions.
	/// </summary>
	[SerializeField]
	protected float m_CanvasSize = DEFAULT_CANVAS_SIZE;

	[SerializeField]
	protected TextAsset m_VertexShaderSource;

	[SerializeField]
	protected TextAsset m_FragmentShaderSource;

	[SerializeField]
	protected Color m_BrushColor = Color.white;

	[SerializeField]
	protected Texture2D m_BrushTexture;

	[SerializeField]
	protected bool m_IsEnabled = true;

	[SerializeField]
	protected TouchHandler.Priority m_TouchPriority = TouchHandler.Priority.Medium;

	[SerializeField]
	protected Camera m_Camera;
	#endregion

	#region Members
	protected eBrushMode m_BrushMode = eBrushMode.DRAW;
	protected float m_BrushScale = DEFAULT_BRUSH_SCALE;
	protected Texture2D m_CanvasTexture;
	protected uint m_ShaderProgram = 0;
	protected bool m_IsOpenGLInitialized = false;
	protected TouchableComponent m_TouchableComponent;
	protected bool m_IsStroking = false;
	protected Vector2 m_LastStampPixel = Vector2.zero;
	#endregion

	#region Properties
	/// <summary>
	/// The painted texture. Setting it (a saved painting) shows it on the renderer as well.
	/// </summary>
	public Texture2D CanvasTexture
	{
		get { return m_CanvasTexture; }
		set
		{
			m_CanvasTexture = value;
			RefreshTexture();
		}
	}

	public bool IsEnabled
	{
		get { return m_IsEnabled; }
		set { m_IsEnabled = value; }
	}

	public Color BrushColor
	{
		get { return m_BrushColor; }
		set
		{
			m_BrushColor = value;
			UpdateBrushColor();
		}
	}

	public Texture2D BrushTexture
	{
		get { return m_BrushTexture; }
		set { m_BrushTexture = value; }
	}

	/// <summary>
	/// Brush width in canvas pixels.
	/// </summary>
	public float BrushScale
	{
		get { return m_BrushScale; }
		set { m_BrushScale = value; }
	}

	public eBrushMode BrushMode
	{
		get { return m_BrushMode; }
		set { m_BrushMode = value; }
	}
	#endregion

	#region Mono Methods
	protected override void Start()
	{
		base.Start();

		if (m_Renderer == null)
		{
			m_Renderer = GetComponent<Renderer>();
		}
		CreateCanvasTexture();

		SetupShaders();
		m_IsOpenGLInitialized = true;
		UpdateBrushColor();

		m_TouchableComponent = new TouchableComponent(this, false);
		m_TouchableComponent.Camera = m_Camera;
		m_TouchableComponent.RegisterTouchComponent(m_TouchPriority);
	}

	protected override void OnDestroy()
	{
		if (m_TouchableComponent != null)
		{
			m_TouchableComponent.UnregisterTouchComponent();
			m_TouchableComponent = null;
		}
		if (m_ShaderProgram != 0)
		{
			OpenGL.DeleteProgram(m_ShaderProgram);
			m_ShaderProgram = 0;
		}
		base.OnDestroy();
	}
	#endregion

	#region Canvas
	/// <summary>
	/// A transparent texture m_CanvasSize wide, as tall as the renderer's proportions give, shown
	/// as the renderer's main texture.
	/// </summary>
	protected virtual void CreateCanvasTexture()
	{
		Bounds bounds = CanvasBounds;
		int width = Mathf.Max(1, Mathf.RoundToInt(m_CanvasSize));
		int height = (bounds.size.x > 0f && bounds.size.y > 0f) ? Mathf.Max(1, Mathf.RoundToInt(m_CanvasSize * bounds.size.y / bounds.size.x)) : width;

		m_CanvasTexture = new Texture2D(width, height);
		Color[] clear = new Color[width * height];
		for (int i = 0; i < clear.Length; i++)
		{
			clear[i] = new Color(0f, 0f, 0f, 0f);
		}
		m_CanvasTexture.SetPixels(clear);
		m_CanvasTexture.Apply();

		if (m_Renderer != null && m_Renderer.material != null)
		{
			m_Renderer.material.SetTexture(MAIN_TEXTURE_PROPERTY, m_CanvasTexture);
		}
	}

	/// <summary>
	/// World area the canvas covers: the renderer's bounds, or the collider's when the renderer
	/// has no size.
	/// </summary>
	protected Bounds CanvasBounds
	{
		get
		{
			if (m_Renderer != null && m_Renderer.bounds.size.x > 0f)
			{
				return m_Renderer.bounds;
			}
			Collider canvasCollider = GetComponent<Collider>();
			return (canvasCollider != null) ? canvasCollider.bounds : new Bounds(transform.position, Vector3.zero);
		}
	}

	/// <summary>
	/// Canvas pixel under a screen position.
	/// </summary>
	protected Vector2 ScreenToCanvasPixel(Vector3 screenPosition)
	{
		Vector3 world = m_TouchableComponent.ScreenToWorld(screenPosition);
		Bounds bounds = CanvasBounds;
		float u = (bounds.size.x > 0f) ? (world.x - bounds.min.x) / bounds.size.x : 0f;
		float v = (bounds.size.y > 0f) ? (world.y - bounds.min.y) / bounds.size.y : 0f;
		return new Vector2(u * m_CanvasTexture.width, v * m_CanvasTexture.height);
	}

	/// <summary>
	/// Stamps the brush centred on a canvas pixel.
	/// </summary>
	protected virtual void Stamp(Vector2 center)
	{
		float brushWidth = Mathf.Max(1f, m_BrushScale);
		float brushHeight = (m_BrushTexture != null && m_BrushTexture.width > 0) ? brushWidth * m_BrushTexture.height / m_BrushTexture.width : brushWidth;

		int xMin = Mathf.Max(0, Mathf.FloorToInt(center.x - brushWidth / 2f));
		int xMax = Mathf.Min(m_CanvasTexture.width - 1, Mathf.CeilToInt(center.x + brushWidth / 2f));
		int yMin = Mathf.Max(0, Mathf.FloorToInt(center.y - brushHeight / 2f));
		int yMax = Mathf.Min(m_CanvasTexture.height - 1, Mathf.CeilToInt(center.y + brushHeight / 2f));

		for (int y = yMin; y <= yMax; y++)
		{
			for (int x = xMin; x <= xMax; x++)
			{
				float u = (x + 0.5f - (center.x - brushWidth / 2f)) / brushWidth;
				float v = (y + 0.5f - (center.y - brushHeight / 2f)) / brushHeight;
				if (u < 0f || u > 1f || v < 0f || v > 1f)
				{
					continue;
				}
				float brushAlpha = BrushAlpha(u, v);
				if (brushAlpha <= 0f)
				{
					continue;
				}
				m_CanvasTexture.SetPixel(x, y, Blend(m_CanvasTexture.GetPixel(x, y), brushAlpha));
			}
		}
	}

	/// <summary>
	/// Brush opacity at (u, v) of the brush: the brush texture's alpha, or a round brush when
	/// there is no texture.
	/// </summary>
	protected float BrushAlpha(float u, float v)
	{
		if (m_BrushTexture != null)
		{
			return m_BrushTexture.GetPixelBilinear(u, v).a;
		}
		float du = u - 0.5f;
		float dv = v - 0.5f;
		return (du * du + dv * dv <= 0.25f) ? 1f : 0f;
	}

	/// <summary>
	/// DRAW lays the brush colour over the pixel; ERASE takes the brush's opacity out of it.
	/// </summary>
	protected Color Blend(Color canvas, float brushAlpha)
	{
		if (m_BrushMode == eBrushMode.ERASE)
		{
			canvas.a = canvas.a * (1f - brushAlpha);
			return canvas;
		}

		float sourceAlpha = brushAlpha * m_BrushColor.a;
		float outAlpha = sourceAlpha + canvas.a * (1f - sourceAlpha);
		if (outAlpha <= 0f)
		{
			return new Color(0f, 0f, 0f, 0f);
		}
		float keep = canvas.a * (1f - sourceAlpha);
		return new Color(
			(m_BrushColor.r * sourceAlpha + canvas.r * keep) / outAlpha,
			(m_BrushColor.g * sourceAlpha + canvas.g * keep) / outAlpha,
			(m_BrushColor.b * sourceAlpha + canvas.b * keep) / outAlpha,
			outAlpha);
	}

	/// <summary>
	/// Stamps from the last stamp to this pixel, a quarter of the brush width apart.
	/// </summary>
	protected virtual void StrokeTo(Vector2 pixel)
	{
		float spacing = Mathf.Max(1f, m_BrushScale * STAMP_SPACING);
		Vector2 delta = pixel - m_LastStampPixel;
		float distance = delta.magnitude;
		int steps = Mathf.FloorToInt(distance / spacing);
		for (int i = 1; i <= steps; i++)
		{
			Stamp(m_LastStampPixel + delta * (i * spacing / distance));
		}
		if (steps > 0)
		{
			m_LastStampPixel = m_LastStampPixel + delta * (steps * spacing / distance);
			m_CanvasTexture.Apply();
		}
	}

	/// <summary>
	/// Applies the painting's last changes and makes it the renderer's main texture, so what the
	/// renderer shows (and a save of it) is the painting as it is now.
	/// </summary>
	public virtual void RefreshTexture()
	{
		if (m_CanvasTexture == null)
		{
			return;
		}

		m_CanvasTexture.Apply();
		if (m_Renderer != null && m_Renderer.material != null)
		{
			m_Renderer.material.SetTexture(MAIN_TEXTURE_PROPERTY, m_CanvasTexture);
		}
	}
	#endregion

	#region Shaders
	/// <summary>
	/// Builds the brush program from the vertex and fragment sources, replacing the previous one.
	/// </summary>
	public virtual void SetupShaders()
	{
		if (m_ShaderProgram != 0)
		{
			OpenGL.DeleteProgram(m_ShaderProgram);
		}
		string vertexSource = (m_VertexShaderSource != null) ? m_VertexShaderSource.text : string.Empty;
		string fragmentSource = (m_FragmentShaderSource != null) ? m_FragmentShaderSource.text : string.Empty;
		m_ShaderProgram = OpenGL.CreateProgram(vertexSource, fragmentSource);
	}

	/// <summary>
	/// Sends the brush colour (premultiplied by alpha) to the brush program, leaving the current
	/// program as it was.
	/// </summary>
	public virtual void UpdateBrushColor()
	{
		if (!m_IsOpenGLInitialized || m_ShaderProgram == 0)
		{
			return;
		}
		int currentProgram;
		OpenGL.GetIntegerv(OpenGL.eGetPName.CurrentProgram, out currentProgram);
		OpenGL.UseProgram(m_ShaderProgram);
		OpenGL.Uniform4fv(m_ShaderProgram, BRUSH_COLOR_UNIFORM, 1, new Vector4(m_BrushColor.r * m_BrushColor.a, m_BrushColor.g * m_BrushColor.a, m_BrushColor.b * m_BrushColor.a, m_BrushColor.a));
		OpenGL.UseProgram((uint)currentProgram);
	}
	#endregion

	#region ITouchable
	/// <summary>
	/// A touch on an enabled canvas starts a stroke with one stamp under the finger.
	/// </summary>
	public virtual bool OnTouchBegan(TouchEvent evt)
	{
		if (!m_IsEnabled || m_CanvasTexture == null)
		{
			return false;
		}
		m_IsStroking = true;
		m_LastStampPixel = ScreenToCanvasPixel(evt.position);
		Stamp(m_LastStampPixel);
		m_CanvasTexture.Apply();
		NotifyObservers(TouchableComponent.TouchableComponentState.TOUCH_BEGAN);
		return true;
	}

	public virtual void OnTouchMoved(TouchEvent evt)
	{
		if (m_IsStroking && m_IsEnabled)
		{
			StrokeTo(ScreenToCanvasPixel(evt.position));
		}
		NotifyObservers(TouchableComponent.TouchableComponentState.TOUCH_MOVED);
	}

	public virtual void OnTouchEnded(TouchEvent evt)
	{
		if (m_IsStroking && m_IsEnabled && m_TouchableComponent != null
		    && m_TouchableComponent.m_TouchComponentState != TouchableComponent.TouchableComponentState.TouchCancel)
		{
			StrokeTo(ScreenToCanvasPixel(evt.position));
		}
		m_IsStroking = false;
		NotifyObservers(TouchableComponent.TouchableComponentState.TOUCH_ENDED);
	}
	#endregion
}
