using UnityEngine;

/// <summary>
/// Tone shifts on colours; alpha is kept.
/// </summary>
public static class ColorExtensions
{
	#region Public methods
	/// <summary>
	/// Moves the colour toward black by the given fraction: 0 keeps it, 1 gives black.
	/// </summary>
	public static Color Darken(this Color color, float amount)
	{
		return new Color(color.r * (1f - amount), color.g * (1f - amount), color.b * (1f - amount), color.a);
	}

	/// <summary>
	/// Moves the colour toward white by the given fraction: 0 keeps it, 1 gives white.
	/// </summary>
	public static Color Lighten(this Color color, float amount)
	{
		return new Color(color.r + (1f - color.r) * amount, color.g + (1f - color.g) * amount, color.b + (1f - color.b) * amount, color.a);
	}
	#endregion
}
