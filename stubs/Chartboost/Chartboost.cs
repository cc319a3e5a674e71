// Stands in for the Chartboost ads SDK (namespace ChartboostSDK). No ad is ever ready on this
// machine: every interstitial request fails at once through didFailToLoadInterstitial, and no ad
// view is ever shown.
using System;
using UnityEngine;

namespace ChartboostSDK
{
	/// <summary>
	/// The ads SDK's entry point: interstitial requests and their events.
	/// </summary>
	public static class Chartboost
	{
		#region Events
		/// <summary>Raised when an interstitial is shown.</summary>
		public static event Action<CBLocation> didDisplayInterstitial;

		/// <summary>Raised when an interstitial is closed.</summary>
		public static event Action<CBLocation> didCloseInterstitial;

		/// <summary>Raised when an interstitial could not be loaded.</summary>
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
		#endregion

		#region Constructors
		static Chartboost()
		{
			// Handlers of objects from before an engine reset are dropped.
			EngineHost.Resetting += () =>
			{
				didDisplayInterstitial = null;
				didCloseInterstitial = null;
				didFailToLoadInterstitial = null;
			};
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// True while an ad view covers the screen; none is ever shown here.
		/// </summary>
		public static bool isAnyViewVisible()
		{
			return false;
		}

		/// <summary>
		/// Requests an interstitial at a location. No ad is available, so the request fails at
		/// once with NoAdFound.
		/// </summary>
		public static void showInterstitial(CBLocation location)
		{
			Debug.Log("Chartboost: no interstitial available at " + location);
			Action<CBLocation, CBImpressionError> handler = didFailToLoadInterstitial;
			if (handler != null)
			{
				handler(location, CBImpressionError.NoAdFound);
			}
		}
		#endregion
	}
}
