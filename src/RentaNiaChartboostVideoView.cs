using UnityEngine;

/// <summary>
/// Rentania chartboost video view.
/// </summary>
public class RentaNiaChartboostVideoView : View
{
    /// <summary>
    /// The wait for an interstitial to display before moving on, in Timer's units.
    /// </summary>
    private const float TIMEOUT_TIME = 3;

    /// <summary>
    /// The m_ action key.
    /// </summary>
    [SerializeField]
    private string m_ActionKey;

    /// <summary>
    /// The m_ timeout timer.
    /// </summary>
    private Timer m_TimeoutTimer = new Timer(0);

    /// <summary>
    /// MonoBehaviour's Update
    /// </summary>
    public void Update()
    {
        // if the game is paused, do nothing
        if (PauseManager.Instance.IsPaused)
        {
            // While paused, the timeout does not advance.
            return;
        }  

        // update the Timeout timer
        if (m_TimeoutTimer != null)
        {
			m_TimeoutTimer.Update();
        }
    }

    /// <summary>
    /// Raises the view opened event.
    /// </summary>
    protected override void OnViewOpened()
    {
		base.OnViewOpened();
		
        if (CanShowInterstitial())
        {
            // Showing the ad stops the timeout, so a displayed interstitial is not cut short.
            // Closing it or failing to load it then advances the flow.
            ChartboostSDK.Chartboost.didDisplayInterstitial += StopTimer;
            ChartboostSDK.Chartboost.didFailToLoadInterstitial += GoToNextSceneError;
            ChartboostSDK.Chartboost.didCloseInterstitial += GoToNextSceneClose;

            // Fallback for when Chartboost neither displays the ad nor reports a failure in time.
            m_TimeoutTimer.m_OnDone = GoToNextScene;
            m_TimeoutTimer.Start(TIMEOUT_TIME);

			CBWrapper.ShowInterstitial("IntroVideo");
        }
        else
        {
            GoToNextScene();
        }
    }

    /// <summary>
    /// Goess to next scene.
    /// </summary>
    protected virtual void GoToNextScene()
    {
        // Mirrors the subscription condition in OnViewOpened. Removing a handler that was never
        // added has no effect.
        if (CanShowInterstitial())
        {
            ChartboostSDK.Chartboost.didDisplayInterstitial -= StopTimer;
            ChartboostSDK.Chartboost.didFailToLoadInterstitial -= GoToNextSceneError;
            ChartboostSDK.Chartboost.didCloseInterstitial -= GoToNextSceneClose;
        }

        FlowManager.Instance.TriggerAction(m_ActionKey);
    }

    /// <summary>
    /// Determines whether this instance can show interstitial.
    /// </summary>
    /// <returns><c>true</c> if this instance can show interstitial; otherwise, <c>false</c>.</returns>
    protected virtual bool CanShowInterstitial()
    {
        // The base view always tries to show the interstitial. Subclasses narrow this.
        return true;
    }
	
	/// <summary>
	/// Raised when Chartboost closes an interstitial view.
    /// This is a helper method for ad to go to the next scene, ignore params
	/// </summary>
    private void GoToNextSceneClose(ChartboostSDK.CBLocation location)
    {
		GoToNextScene();
	}

    /// <summary>
    /// Raised when Chartboost fails to load an interstitial.
    /// This is a helper method for ad to go to the next scene, ignore params
    /// </summary>
    private void GoToNextSceneError(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error)
    {      
		GoToNextScene();
	}

    /// <summary>
    /// Stops the timer.
    /// </summary>
    private void StopTimer(ChartboostSDK.CBLocation location)
    {
        if (m_TimeoutTimer != null)
        {
			m_TimeoutTimer.Stop();
        }
    }
}
