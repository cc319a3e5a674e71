/// <summary>
/// On entering, queues a welcome voice line and then the character-selection prompt, only once per
/// run via MainMenuContext's static flag. A saved flag picks the first-launch line over the
/// returning-player line. Leaving stops the voice-over.
/// </summary>
public class MainMenuCharacterSelectState : MainMenuState
{
    private const string SAVE_KEY_FIRST_MAIN_MENU_LAUNCH = "MainMenu_FTUX";

    public override void OnBegin()
    {
        base.OnBegin();

        string vo = "WELCOME_BACK_WORD";

        // Loading with a default of true treats a missing key as the first launch. The key is
        // cleared even when the static flag means no voice-over plays.
        if (SaveManager.Instance.Load(SAVE_KEY_FIRST_MAIN_MENU_LAUNCH, true))
        {
            SaveManager.Instance.Save(SAVE_KEY_FIRST_MAIN_MENU_LAUNCH, false);
            vo = "WELCOME_WORD";
        }

        if (MainMenuContext.SHOULD_PLAY_INTRO_VO)
        {
            MainMenuContext.SHOULD_PLAY_INTRO_VO = false;
            VOController.Instance.PlayVO(new VOController.sVOInfo(vo, false, true, 0f, null, 0f), null);
            VOController.Instance.PlayVO(new VOController.sVOInfo("CHARACTER_SELECTION", true, false, 0f, null, 0f), null);
        }
    }

    public override void OnEnd()
    {
        base.OnEnd();

        VOController.Instance.StopVO(true);
    }
}
