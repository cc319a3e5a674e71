using System.Collections.Generic;

namespace TelraTia.Extensions
{
	/// <summary>
	/// Lookup tables built from ScaleToDevice's per-ratio settings.
	/// </summary>
	public static class ScreenRatioTransformListExtensions
	{
		#region Public methods
		/// <summary>
		/// Keys each entry by its screen ratio. When a ratio is listed twice the first entry is kept,
		/// as ScaleToDevice.FontScale reads the first match.
		/// </summary>
		public static Dictionary<ScaleToDevice.eScreenRatio, ScaleToDevice.ScreenRatioTransform> ConvertToScreenRatioTransformDictionnary(this List<ScaleToDevice.ScreenRatioTransform> screenRatioTransforms)
		{
			Dictionary<ScaleToDevice.eScreenRatio, ScaleToDevice.ScreenRatioTransform> dictionary = new Dictionary<ScaleToDevice.eScreenRatio, ScaleToDevice.ScreenRatioTransform>();

			foreach (ScaleToDevice.ScreenRatioTransform screenRatioTransform in screenRatioTransforms)
			{
				if (screenRatioTransform != null && !dictionary.ContainsKey(screenRatioTransform.m_ScreenRatio))
				{
					dictionary.Add(screenRatioTransform.m_ScreenRatio, screenRatioTransform);
				}
			}

			return dictionary;
		}
		#endregion
	}
}
