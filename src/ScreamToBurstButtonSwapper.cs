/*
 * Points the attached button's up, pressed and disabled sprite names at the current character's
 * art and switches the child sprite to the up sprite.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class ScreamToBurstButtonSwapper : MonoBehaviour
{
    private const string BUTTON_SUFFIX = "Button";
    private const string BUTTON_PRESSED_SUFFIX = "ButtonPress";
    private const string BUTTON_DISABLED_SUFFIX = "ButtonOff";

    protected UIButton m_ScreamButton;

    private void Start()
    {
        // Each name is the character's asset name plus a suffix, so an asset name X gives XButton,
        // XButtonPress and XButtonOff.
        string characterName = StepActivitiesEnums.EnumToAssetName(StepManager.Instance.GameFlow.Character.ToString());

        m_ScreamButton = GetComponent<UIButton>();
        m_ScreamButton.m_ButtonUpSpriteName = characterName + BUTTON_SUFFIX;
        m_ScreamButton.m_ButtonDownSpriteName = characterName + BUTTON_PRESSED_SUFFIX;
        m_ScreamButton.m_ButtonDisableSpriteName = characterName + BUTTON_DISABLED_SUFFIX;

        ButtonSprite buttonSprite = GetComponentInChildren<ButtonSprite>();
        SwitchSprite(characterName + BUTTON_SUFFIX, buttonSprite);
    }

    protected void SwitchSprite(string name, ButtonSprite sprite) 
    {
        // Does nothing if no child sprite was found or the name is empty.
        if (sprite != null && !string.IsNullOrEmpty(name))
        {
            sprite.SwitchSprite(name);
        }
    }
}
