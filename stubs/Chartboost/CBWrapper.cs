// Stands in for CBWrapper, the game's thin wrapper around the Chartboost ads SDK.
using ChartboostSDK;

/// <summary>
/// Shows Chartboost interstitials by location name.
/// </summary>
public static class CBWrapper
{
	#region Public Methods
	/// <summary>
	/// Requests the interstitial of the named location; the outcome arrives through
	/// Chartboost's events.
	/// </summary>
	public static void ShowInterstitial(string locationName)
	{
		Chartboost.showInterstitial(CBLocation.locationFromName(locationName));
	}
	#endregion
}
