using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Custom Video View that keeps track of playtest only buttons.
/// </summary>
public class CustomVideoView : VideoView
{
    public const string BACK_ACTION_TRIGGER = "BACK_ACTION_TRIGGER";
    public const string SETTINGS_TAB_SCENE = @"INFO_MENU";

    /// <summary>
    /// This default is used unless OnViewLoaded receives a BACK_ACTION_TRIGGER parameter.
    /// </summary>
    public string m_BackActionTrigger = "GO_TO_MAIN_MENU";
    public string m_MovieName = "BudgeSplashScreen";
    PlaytestOnly[] m_PlaytestOnlyObjects = null;

    /// <summary>
    /// If the game was launched from the settings tab, we don't want to track the intro video
    /// </summary>
    private bool m_FromSettings = false;

    /// <summary>
    /// Called when focus is gained. Triggers the back action.
    /// </summary>
    protected override void OnFocusGain() 
    {
        base.OnFocusGain();
        
        // Every focus gain, for instance on return from the native movie player, fires the back
        // action.
        FlowManager.Instance.TriggerAction(m_BackActionTrigger);
    }

    /// <summary>
    /// Raises the view loaded event.
    /// </summary>
    /// <param name="parameters">Parameters.</param>
    public override void OnViewLoaded(Dictionary<string, object> parameters)
    {
        if (parameters.ContainsKey(BACK_ACTION_TRIGGER))
        {
            // The parameter replaces both the skip/complete action and the back action. A value
            // that is not a string makes both null.
            m_VideoResource.OnSkipOrCompleteAction = parameters[BACK_ACTION_TRIGGER] as string;
            m_BackActionTrigger = parameters[BACK_ACTION_TRIGGER] as string;
        }
        base.OnViewLoaded(parameters);

        // Are we coming from settings?
        if (parameters.ContainsKey("FROM") && parameters["FROM"] != null && parameters["FROM"].ToString().Equals(SETTINGS_TAB_SCENE))
        {
            // Only an origin equal to INFO_MENU turns off the intro telemetry in OnViewClosed.
            m_FromSettings = true;
        }
    }

    /// <summary>
    /// Calld when a view is opened. We disable certain settings that are not playtest friendly.
    /// </summary>
    protected override void OnViewOpened()
    {
        base.OnViewOpened();

        // Deactivate every playtest-only object while the video plays.
        m_PlaytestOnlyObjects = (PlaytestOnly[])FindObjectsOfType(typeof(PlaytestOnly));
        if (m_PlaytestOnlyObjects != null)
        {
            foreach (PlaytestOnly go in m_PlaytestOnlyObjects)
            {
                go.IsPlaytestActive = false;
            }
        }
    }

    /// <summary>
    /// Called when the view is closed. We set playtest objects back to being active.
    /// </summary>
    protected override void OnViewClosed()
    {
        base.OnViewClosed();

        // Telemetry is recorded only when the view was not opened from settings.
        if (!m_FromSettings)
        {
            // telemetry
            if (m_MovieName.Equals("BudgeSplashScreen"))
            {
                if (NativeMoviePlayer.LastMovieSkipped)
                {
                    Telemetry.Intro_Budge("Skipped");
                }
                else
                {
                    Telemetry.Intro_Budge("Not Skipped");
                }
            }
            else
            {
                if (NativeMoviePlayer.LastMovieSkipped)
                {
                    Telemetry.Intro_Game("Skipped");
                }
                else
                {
                    Telemetry.Intro_Game("Not Skipped");
                }
            }
        }

        // Reactivates the objects turned off in OnViewOpened. The array is then cleared, so a
        // second close does nothing.
        if (m_PlaytestOnlyObjects != null)
        {
            foreach (PlaytestOnly go in m_PlaytestOnlyObjects)
            {
                go.IsPlaytestActive = true;
            }
           m_PlaytestOnlyObjects = null;
         }
    }
}
