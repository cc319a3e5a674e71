/*
 * On entering, blocks touches, hides the map renderers instantly, flips the back button and opens
 * the map. Once every location has finished bouncing, touches come back and the map fades in over
 * ZOOM_TIME. On the first visit, a voice-over sequence plays and then a prompt that also pulses
 * the play button. Leaving stops the voice-over.
 */
using UnityEngine;

public class MainMenuLocationSelectState : MainMenuState
{
    private const string SAVE_KEY_FIRST_MAIN_MENU_MAP = "MainMenuMap_FTUX";

    [SerializeField]
    private PulseObject m_PlayButtonPulse;

    public override void OnBegin()
    {
        base.OnBegin();

        TouchManager.Instance.IsHandlingTouches = false;

        // A zero duration makes the map disappear at once, ready for the fade-in in
        // ActivateTouches.
        m_MainMenuContext.FadeMapRenderers(0f, 0f);

        m_MainMenuContext.ToggleMapBackButton();

        // The delegate is set before OpenMap so it is in place by the time the bounce finishes.
        m_MainMenuContext.LocationSelectionScreen.OnAllLocationsDoneBouncingDelegate = ActivateTouches;

        m_MainMenuContext.LocationSelectionScreen.OpenMap();

        // A missing key defaults to true, which marks the first visit. The key is then saved as
        // false so the sequence plays only once.
        if (SaveManager.Instance.Load(SAVE_KEY_FIRST_MAIN_MENU_MAP, true))
        {
            SaveManager.Instance.Save(SAVE_KEY_FIRST_MAIN_MENU_MAP, false);
            // PlayButtonPrompt is passed as the callback and runs after the sequence.
            VOController.Instance.PlayVOSequence(VOConstants.MAINMENU_MAP_FIRST_TIME_SEQUENCE, false, true, 0f, 0f, null, PlayButtonPrompt);
        }
    }

    private void ActivateTouches()
    {
        TouchManager.Instance.IsHandlingTouches = true;
        m_MainMenuContext.FadeMapRenderers(1f);
    }

    private void PlayButtonPrompt()
    {
        VOController.Instance.PlayVO(new VOController.sVOInfo("MAP_FIRST_TIME_SELECT_LOCATION", false, false, 0f, null, 2f));

        if (m_PlayButtonPulse != null)
        {
            m_PlayButtonPulse.StartPulse();
        }
    }

    public override void OnEnd()
    {
        base.OnEnd();

        VOController.Instance.StopVO(true);
    }
}
