using System.Globalization;
using UnityEngine;

/// <summary>
/// A tray item that stands for a colour.
/// </summary>
public class ColorScrollDataItem : ScrollDataItem
{
	#region Consts
	public const string COLOR_ATTRIBUTE = "color";
	#endregion

	#region Serialized Fields
	[SerializeField]
	protected Color m_Color = Color.white;
	#endregion

	#region Properties
	public Color Color { get { return m_Color; } }
	#endregion

	#region Data
	/// <summary>
	/// Reads the colour from the "color" attribute, written RRGGBB or RRGGBBAA in hexadecimal.
	/// </summary>
	public override void LoadData(StepScrollData.ScrollItemData itemData)
	{
		base.LoadData(itemData);

		string colorText = itemData.GetAttribute(COLOR_ATTRIBUTE);
		if (!string.IsNullOrEmpty(colorText))
		{
			m_Color = ParseHexColor(colorText);
		}
	}

	public static Color ParseHexColor(string hex)
	{
		hex = hex.TrimStart('#');
		float r = int.Parse(hex.Substring(0, 2), NumberStyles.HexNumber) / 255f;
		float g = int.Parse(hex.Substring(2, 2), NumberStyles.HexNumber) / 255f;
		float b = int.Parse(hex.Substring(4, 2), NumberStyles.HexNumber) / 255f;
		float a = (hex.Length >= 8) ? int.Parse(hex.Substring(6, 2), NumberStyles.HexNumber) / 255f : 1f;
		return new Color(r, g, b, a);
	}
	#endregion
}
