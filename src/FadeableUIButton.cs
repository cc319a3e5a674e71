using System.Collections.Generic;
using UnityEngine;
using TelraTia.Extensions;

public class FadeableUIButton : UIButton
{
	// Opacity of the renderers which make up the button's visuals
	private Dictionary<Renderer, float> m_OriginalAlpha = new Dictionary<Renderer, float>();

	/// <summary>
	/// Gets or sets a value indicating whether this instance is visible.
	/// </summary>
	/// <value><c>true</c> if this instance is visible; otherwise, <c>false</c>.</value>
	public bool IsVisible { get; set; }

	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		// Alphas are recorded once in Awake; renderers added later are not restored by
		// MakeVisible, and adding the same renderer twice would throw.
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		for(int i = 0; i < renderers.Length; i++)
		{
			m_OriginalAlpha.Add(renderers[i], renderers[i].material.color.a);
		}
	}

	/// <summary>
	/// Makes the button invisible.
	/// </summary>
	public void MakeInvisible()
	{
		Renderer[] renderers = GetComponentsInChildren<Renderer>();

		// The collider is turned off first, so a hidden button cannot be clicked; the button needs
		// a Collider or this throws.
		GetComponent<Collider>().enabled = false;
		for(int i = 0; i < renderers.Length; i++)
		{
			Color color = renderers[i].material.color;
			color.a = 0f;
			renderers[i].material.color = color;
		}

		IsVisible = false;
	}

	/// <summary>
	/// Makes the button visible.
	/// </summary>
	public void MakeVisible()
	{		
		// Restoring goes back to the alpha each renderer had at Awake rather than fully opaque,
		// unlike FadeIn, which fades to 1.
		foreach(KeyValuePair<Renderer, float> kvp in m_OriginalAlpha)
		{
			Color color = kvp.Key.material.color;
			color.a = kvp.Value;
			kvp.Key.material.color = color;
		}

		IsVisible = true;
		GetComponent<Collider>().enabled = true;
	}

	/// <summary>
	/// Fades out the button's visuals over a specified amount of time and disables the collider.
	/// </summary>
	/// <param name="fadeTime">Fade time.</param>
	public void FadeOut(float fadeTime)
	{
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		GetComponent<Collider>().enabled = false;
		this.StartStoppableCoroutine(GenericFunctions.FadeRenderers(renderers, 0f, fadeTime), true);
		IsVisible = false;
	}

	/// <summary>
	/// Fades in the button's visuals over a specified amount of time, then enables the collider.
	/// </summary>
	/// <param name="fadeTime">Fade time.</param>
	public void FadeIn(float fadeTime)
	{
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		GetComponent<Collider>().enabled = false;
		this.StartStoppableCoroutine(GenericFunctions.FadeRenderers(renderers, 1f, fadeTime), true);
		// The collider and IsVisible come back 0.2 seconds later, whatever fadeTime is, so
		// IsVisible can be true before the fade ends.
		Invoke("EnableCollider", 0.2f);
	}

	/// <summary>
	/// Enable's the collider.
	/// </summary>
	protected void EnableCollider()
	{
		GetComponent<Collider>().enabled = true;
		IsVisible = true;
	}
}
