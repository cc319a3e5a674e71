// Stands in for ChartboostSDK.CBImpressionError, the ads SDK's reasons an ad could not show.
namespace ChartboostSDK
{
	/// <summary>
	/// Why an ad request failed.
	/// </summary>
	public enum CBImpressionError
	{
		/// <summary>No ad is available for the location.</summary>
		NoAdFound,
	}
}
