/*
 * Step component that pushes its chosen color to the first ColorableSelection beneath it, inactive
 * ones included, whenever SelectedColor is set or OnColorChanged is called.
 */
using UnityEngine;

public class TintingStepComponent : StepComponent
{
	[SerializeField]
	protected ParticleSystem[] m_ColoringParticleSystems;
	
	protected Color m_SelectedColor = Color.white;
	public virtual Color SelectedColor
	{
		get { return m_SelectedColor; }
		set 
		{
			m_SelectedColor = value; 
			OnColorChanged(m_SelectedColor);
		}
	}

	public override  void OnColorChanged(Color color)
	{
		base.OnColorChanged(color);
		ColorableSelection[] colorableSelections = GetComponentsInChildren<ColorableSelection>(true);
		if (colorableSelections != null && colorableSelections.Length > 0)
		{
			colorableSelections[0].SetColor(color, null);
		}
		// Stored last, so the field matches the color given to the selection even when
		// OnColorChanged is called directly.
		m_SelectedColor = color;
	}
}
