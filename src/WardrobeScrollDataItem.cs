using System.IO;
using UnityEngine;

/// <summary>
/// A wardrobe tray item whose icon is tinted with the character's clothing colour ramps.
/// </summary>
public class WardrobeScrollDataItem : ScrollDataItem
{
	#region Consts
	protected const string COLOR_RAMP_PATH = "Textures/ColorRamps/";
	protected const string CLOTHING_FOLDER = "Clothing/";
	protected const string RAMP_TEXTURE_PROPERTY = "_RampTex";
	#endregion

	#region Members
	protected string m_CurrentColorID = string.Empty;
	#endregion

	#region Properties
	/// <summary>
	/// The colour ramp shown on the icon; empty until one is set.
	/// </summary>
	public string CurrentColorID { get { return m_CurrentColorID; } }
	#endregion

	#region Color Ramp
	/// <summary>
	/// Loads Textures/ColorRamps/&lt;character&gt;/Clothing/&lt;colorID&gt; and sets it on every
	/// renderer of the icon that has a ramp. A missing ramp is logged and changes nothing.
	/// </summary>
	public virtual void SetColorRamp(string colorID, string character)
	{
		string rampPath = Path.Combine(Path.Combine(Path.Combine(COLOR_RAMP_PATH, character + "/"), CLOTHING_FOLDER), colorID);
		Texture rampTexture = Resources.Load<Texture>(rampPath);
		if (rampTexture == null)
		{
			Debug.Log("Could not find ColorRamp : " + rampPath);
			return;
		}

		foreach (Renderer iconRenderer in DisplayObject.GetComponentsInChildren<Renderer>(true))
		{
			if (iconRenderer.material != null && iconRenderer.material.HasProperty(RAMP_TEXTURE_PROPERTY))
			{
				iconRenderer.material.SetTexture(RAMP_TEXTURE_PROPERTY, rampTexture);
			}
		}
		m_CurrentColorID = colorID;
	}
	#endregion
}
