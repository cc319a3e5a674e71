/// <summary>
/// Groups the game's fixed choices as nested enums for activities, locations, mentors and
/// characters.
/// </summary>
public class GameEnums
{
    public enum eActivities
    {
        SHOOT_TO_BLOW,

        SCREAM_TO_BURST,

        SLICE_TO_FILL
    }
    
    public enum eLocation
    {
        MONSTER_HIGH,
        HAUNTLYWOOD,
        SCARIS,
        BOO_YORK
    }


    public enum eMentor
    {
        CLEO_DE_NILE,
        HEADMISTRESS_BLOODGOOD,
        MOANATELLA_GHOSTIER
    }

    /// <summary>
    /// CharacterBuilder builds asset and save keys from these member names, so renaming one changes
    /// what loads.
    /// </summary>
    public enum eCharacter
    {
        FRANKIE_STEIN,
        DRACULAURA,
        CLAWDEEN_WOLF,
        LAGOONA_BLUE,
        SPECTRA_VONDERGEIST
    }
}
