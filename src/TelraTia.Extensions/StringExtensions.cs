namespace TelraTia.Extensions
{
	/// <summary>
	/// Enum-name and asset-name conversions on strings (see StepActivitiesEnums).
	/// </summary>
	public static class StringExtensions
	{
		#region Public methods
		/// <summary>
		/// "FRANKIE_STEIN".EnumToAssetName() gives "FrankieStein".
		/// </summary>
		public static string EnumToAssetName(this string enumName)
		{
			return StepActivitiesEnums.EnumToAssetName(enumName);
		}

		/// <summary>
		/// "FrankieStein".AssetNameToEnum() gives "FRANKIE_STEIN".
		/// </summary>
		public static string AssetNameToEnum(this string assetName)
		{
			return StepActivitiesEnums.AssetNameToEnum(assetName);
		}
		#endregion
	}
}
