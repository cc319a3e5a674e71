using UnityEngine;

/// <summary>
/// Shows the completion stamp with the chosen character's skullet sprite bounced in.
/// </summary>
public class EndStamp : MonoBehaviour
{
    private const string SKULLET_SUFFIX = "_Skullet";

    private const string FRANKIE_SKULLET = "Fr";
    private const string DRACULAURA_SKULLET = "Dr";
    private const string CLAWDEEN_SKULLET = "Cl";
    private const string LAGOONA_SKULLET = "La";
    private const string SPECTRA_SKULLET = "Sp";

    [SerializeField]
    private BouncyScale m_BouncyScale;
    [SerializeField]
    private BudgeSprite m_SkulletSprite;


    /// <summary>
    /// Turns on the stamp and plays an animation to bounce it in
    /// </summary>
    /// <param name="character">the character to get the stamp of</param>
    public void TurnOnStamp(GameEnums.eCharacter character)
    {
        SetSkulletIcon(character);

        // Initialize runs before activation so the bounce starts from its reset state.
        m_BouncyScale.Initialize();
        gameObject.SetActive(true);

        m_BouncyScale.StartBounce();
    }

    /// <summary>
    /// Turns the stamp off
    /// </summary>
    public void TurnOffStamp()
    {
        gameObject.SetActive(false);
    }


    private void SetSkulletIcon(GameEnums.eCharacter character)
    {
        string spriteName = string.Empty;

        switch (character)
        {
            case GameEnums.eCharacter.FRANKIE_STEIN:
                spriteName = FRANKIE_SKULLET;
                break;
            case GameEnums.eCharacter.DRACULAURA:
                spriteName = DRACULAURA_SKULLET;
                break;
            case GameEnums.eCharacter.CLAWDEEN_WOLF:
                spriteName = CLAWDEEN_SKULLET;
                break;
            case GameEnums.eCharacter.LAGOONA_BLUE:
                spriteName = LAGOONA_SKULLET;
                break;
            case GameEnums.eCharacter.SPECTRA_VONDERGEIST:
                spriteName = SPECTRA_SKULLET;
                break;
        }
        // A character missing from the switch gives just the suffix as the sprite name.
        spriteName += SKULLET_SUFFIX;

        m_SkulletSprite.SwitchSprite(spriteName);
    }
}
