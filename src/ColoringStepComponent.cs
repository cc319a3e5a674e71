/*
 * Connects a step's coloring canvas and optional mask hint to the step flow. It observes the
 * canvas from Start until OnDestroy. Activate and disable toggle the canvas's IsEnabled together
 * with the hint's fade cycle. Pastille choices go on to the canvas, and Copy moves another
 * component's painted textures onto this one.
 */
using UnityEngine;

/// <summary>
/// Represents a rendered object in a step.
/// </summary>
public class ColoringStepComponent : StepComponent
{
	private const float MASK_HINT_OFFSET = 0.001f;
	
	[SerializeField]
	protected ColoringCanvasHint m_MaskHint;
	
	/// <summary>
	/// The coloring canvas.
	/// </summary>
	[SerializeField]
	protected ColoringCanvas m_ColoringCanvas;
	public ColoringCanvas ColoringCanvas { get { return m_ColoringCanvas; } }
	
	protected override void Start()
	{
		base.Start();
		
		if (m_ColoringCanvas != null)
		{
			// Observes the canvas so its notifications reach this component; OnDestroy reverses
			// this.
			m_ColoringCanvas.RegisterObserver(this);
		}
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		if (m_ColoringCanvas != null)
		{
            m_ColoringCanvas.UnregisterObserver(this);
			// With the reference cleared, later ActivateCanvas, DisableCanvas and
			// OnPastilleChanged calls skip the canvas.
			m_ColoringCanvas = null;
		}
	}
	
	public virtual void ActivateCanvas()
	{
		if (m_ColoringCanvas != null)
		{
			m_ColoringCanvas.IsEnabled = true;
		}
		
		if (m_MaskHint != null)
		{
			m_MaskHint.StartHint();
		}
	}
	
	public virtual void DisableCanvas()
	{
		if (m_ColoringCanvas != null)
		{
			m_ColoringCanvas.IsEnabled = false;
		}
		
		if (m_MaskHint != null)
		{
			m_MaskHint.StopHint();
		}
	}
	
	public virtual void OnPastilleChanged(ColoringStepScrollDataItem colorData)
	{
		if (m_ColoringCanvas != null)
		{
			m_ColoringCanvas.OnPastilleChanged(colorData);
		}
	}

	public override void Copy(StepComponent copyFrom, bool activateComponent = true)
	{
		base.Copy(copyFrom, activateComponent);
		ColoringStepComponent sc = copyFrom as ColoringStepComponent;

		// Takes the source canvas's main texture and "_SrcTex" so this canvas shows that painting.
		// copyFrom must be a ColoringStepComponent with a canvas, because sc is used unchecked.
		m_ColoringCanvas.m_Renderer.material.mainTexture = sc.ColoringCanvas.m_Renderer.material.mainTexture;
		m_ColoringCanvas.m_Renderer.material.SetTexture("_SrcTex", sc.ColoringCanvas.m_Renderer.material.GetTexture("_SrcTex"));
		if (m_ColoringCanvas is ColoringOverlayCanvas) 
		{
			ColoringOverlayCanvas oc = (ColoringOverlayCanvas)m_ColoringCanvas;
			// The main texture was just replaced, so the overlay's "_MaskTex" is pointed at it
			// again, as ColoringOverlayCanvas.Start does.
			oc.OverlayRenderer.material.SetTexture("_MaskTex", oc.m_Renderer.material.GetTexture("_MainTex"));
		}
	}
}
