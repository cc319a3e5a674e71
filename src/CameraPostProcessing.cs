/*
 * Blits each frame through the flash material while Intensity is positive. ShowPhotoFlash sets the
 * starting values, and UpdateTexture then lowers Transparency, and after it Intensity, by
 * m_DecayRate on every frame until the plain blit resumes.
 */
using UnityEngine;

public class CameraPostProcessing : MonoBehaviour
{
	[SerializeField]
	protected Material m_Material;
	[SerializeField]
	protected float m_DecayRate = 0.3f;

	public float Intensity { get; set; }
	public float Transparency { get; set; }

	private void Awake()
	{
		// Starts negative so OnRenderImage takes the plain blit until ShowPhotoFlash is called.
		Intensity = -1;
		m_Material.SetFloat("_Intensity", 0);
	}
	
	private void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		if (Intensity > 0)
		{
			UpdateTexture();
			Graphics.Blit(source, destination, m_Material);
		}
		else
		{
			Graphics.Blit(source, destination);
		}
	}
	#region Set External Information

	public void ShowPhotoFlash(float intensity, float transparency)
	{
		Intensity = intensity;
		Transparency = transparency;
	}

	#endregion

	private void UpdateTexture()
	{
		if (Intensity > 0)
		{
			if (Transparency > 0)
			{
				m_Material.SetFloat("_Intensity", 1 - Transparency);
				Transparency -= m_DecayRate;
			}
			else
			{
				Intensity = Mathf.Max(0, Intensity);
				m_Material.SetFloat("_Intensity", Intensity);
				Intensity -= m_DecayRate;
			}
		}
	}
}
