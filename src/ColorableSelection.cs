/*
 * Recolors a serialized set of renderers and particle systems. The Color overload writes the color
 * into each renderer's material, and the Texture2D overload assigns a ramp texture to materials
 * that have a ramp slot. Both overloads remember the last value they were given.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ColorableSelection.
/// </summary>
public class ColorableSelection : MonoBehaviour
{
	#region PROTECTED VARIABLES
	[SerializeField]
	protected List<Renderer> m_ColorableObjects = new List<Renderer>();
	[SerializeField]
	protected List<ParticleSystem> m_ParticleSystems = new List<ParticleSystem>();
	protected Texture m_TextureColorRamp;
	protected Color m_SelectedColor = Color.white;
	#endregion

	public List<Renderer> Colorables
	{
		get
		{
			return m_ColorableObjects;
		}
	}

	/// <summary>
	/// Sets the color.
	/// </summary>
	/// <param name="color">Color.</param>
	/// <param name="colorables">Colorables.</param>
	public virtual void SetColor(Color color, List<Renderer> colorables = null)
	{
		// A null list means this component's own renderers. Passing a list limits only the
		// renderer pass; the particle systems below are recolored in every call.
		if (colorables == null)
		{
			colorables = m_ColorableObjects;
		}

		foreach (Renderer colorable in colorables)
		{
			if (colorable != null && colorable.material != null)
			{
				// A _BaseColor material gets three tones: the base, a highlight lightened by 0.3
				// and an outline darkened by 0.3. Otherwise only _Color is set, and materials with
				// neither property are left unchanged.
				if (colorable.material.HasProperty("_BaseColor"))
				{
					colorable.material.SetColor("_BaseColor", color);
					colorable.material.SetColor("_HighlightColor", color.Lighten(.3f));
					colorable.material.SetColor("_OutlineColor", color.Darken(.3f));
				}
				else if (colorable.material.HasProperty("_Color"))
				{
					colorable.material.color = color;
				}
			}
		}

		foreach (ParticleSystem particleSystem in m_ParticleSystems)
		{
			particleSystem.startColor = color;
		}
		// The color is stored even when no renderer accepted it.
		m_SelectedColor = color;
	}

	/// <summary>
	/// Sets the texture.
	/// </summary>
	/// <param name="colorRampTexture">Color ramp texture.</param>
	/// <param name="colorables">Colorables.</param>
	public virtual void SetColor(Texture2D colorRampTexture, List<Renderer> colorables = null)
	{
		if (colorables == null)
		{
			colorables = m_ColorableObjects;
		}

		foreach (Renderer colorable in colorables)
		{
			// A null or destroyed renderer in the list is passed over.
			if (colorable != null && colorable.material.HasProperty("_RampTex"))
			{
				colorable.material.SetTexture("_RampTex", colorRampTexture);
			}
		}
		m_TextureColorRamp = colorRampTexture;
	}
}
