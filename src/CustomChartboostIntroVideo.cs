using UnityEngine;

/// <summary>
/// The first game goes straight to the next scene without an interstitial, because
/// CanShowInterstitial is false while the played count for all activities is 0.
/// </summary>
public class CustomChartboostIntroVideo : RentaNiaChartboostVideoView
{
    /// <summary>
    /// Determines whether this instance can show interstitial.
    /// </summary>
    protected override bool CanShowInterstitial()
    {
        // only show in 2nd+ game
        return GenericFunctions.GetPlayedCountForAllActivities() > 0;
    }
}
