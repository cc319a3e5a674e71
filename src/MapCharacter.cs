/*
 * Loads and places the map sprite for a chosen character. LoadMapCharacter stores a one-shot
 * callback and starts LoadMapCharacterCoroutine. The coroutine picks the atlas path, local
 * position and scale for the character, loads the atlas asynchronously from Resources, applies it
 * to the sprite and shows it, then calls and clears the callback. Initialize hides the sprite, so
 * it stays hidden until a load succeeds.
 */
using UnityEngine;
using TelraTia.Extensions;
using System.Collections;

public class MapCharacter : MonoBehaviour
{
    #region Delegates
    public delegate void OnMapCharacterLoaded();
    #endregion

    #region Private Constants
    #region Atlases and Skins
    /// <summary>
    /// Resources paths, without file extensions, to assets expected to be GameObjects carrying a
    /// BudgeSpriteAtlasData component.
    /// </summary>
    private const string FRANKIE_STEIN_ATLAS_DATA = "SpriteAtlases/MapCharacters/MapFrankieStein_Atlas/MapFrankieStein_AtlasData";
    private const string DRACULAURA_ATLAS_DATA = "SpriteAtlases/MapCharacters/MapDraculaura_Atlas/MapDraculaura_AtlasData";
    private const string LAGOONA_BLUE_ATLAS_DATA = "SpriteAtlases/MapCharacters/MapLagoonaBlue_Atlas/MapLagoonaBlue_AtlasData";
    private const string ABBEY_BOMINABLE_ATLAS_DATA = "SpriteAtlases/MapCharacters/MapAbbeyBominable_Atlas/MapAbbeyBominable_AtlasData";
    private const string CLAWDEEN_WOLF_ATLAS_DATA = "SpriteAtlases/MapCharacters/MapClawdeenWolf_Atlas/MapClawdeenWolf_AtlasData";
    private const string SPECTRA_VONDERGEIST_ATLAS_DATA = "SpriteAtlases/MapCharacters/MapSpectraVondergeist_Atlas/MapSpectraVondergeist_AtlasData";
    #endregion
    #endregion

    private OnMapCharacterLoaded m_OnMapCharacterLoaded;

    #region Serialized
    [SerializeField]
    [Header("Sprite")]
    private BudgeSprite m_CharacterSprite;
    #endregion

    #region Private Readonly
    #region Character Stuffs
    /// <summary>
    /// Local positions applied to this transform, one per character; every one of them has z equal
    /// to 1.
    /// </summary>
    private readonly Vector3 FRANKIE_STEIN_POSITION = new Vector3(6.5f, 145.3f, 1f);
    private readonly Vector3 DRACULAURA_POSITION = new Vector3(41.7f, 137.8f, 1f);
    private readonly Vector3 LAGOONA_BLUE_POSITION = new Vector3(6.6f, 154.3f, 1f);
    private readonly Vector3 CLAWDEEN_WOLF_POSITION = new Vector3(13.8f, 159.7f, 1f);
    private readonly Vector3 SPECTRA_VONDERGEIST_POSITION = new Vector3(-0.4f, 148.3f, 1f);
    /// <summary>
    /// Used for Frankie Stein, Clawdeen Wolf and any character without a case; the other three
    /// characters override it.
    /// </summary>
    private readonly Vector3 DEFAULT_SCALE = new Vector3(0.375f, 0.375f, 1f);
    private readonly Vector3 DRACULAURA_SCALE = new Vector3(0.387f, 0.387f, 1f);
    private readonly Vector3 LAGOONA_BLUE_SCALE = new Vector3(0.36f, 0.36f, 1f);
    private readonly Vector3 SPECTRA_VONDERGEIST_SCALE = new Vector3(0.38f, 0.38f, 1f);
    #endregion
    #endregion

    public BudgeSprite CharacterSprite { get { return m_CharacterSprite; } }


    /// <summary>
    /// Initializes the map character
    /// </summary>
    public void Initialize()
    {
        m_CharacterSprite.gameObject.SetActive(false);
    }

    /// <summary>
    /// Loads the map character data
    /// </summary>
    /// <param name="character">The character to set up as the map character</param>
    public void LoadMapCharacter(GameEnums.eCharacter character, OnMapCharacterLoaded onMapCharacterLoaded)
    {
        // Replaces any callback from an earlier call; the coroutine clears it after invoking it.
        m_OnMapCharacterLoaded = onMapCharacterLoaded;

        this.StartStoppableCoroutine(LoadMapCharacterCoroutine(character), singleton: true);
    }
    
    public IEnumerator LoadMapCharacterCoroutine(GameEnums.eCharacter character)
    {
        string atlasDataPath = string.Empty;
        Vector3 position = Vector3.zero;
        Vector3 scale = DEFAULT_SCALE;
        
        // A character with no case here keeps an empty path, a zero position and the default
        // scale.
        switch (character)
        {
            case GameEnums.eCharacter.FRANKIE_STEIN:
                position = FRANKIE_STEIN_POSITION;
                atlasDataPath = FRANKIE_STEIN_ATLAS_DATA;
                break;
            case GameEnums.eCharacter.DRACULAURA:
                position = DRACULAURA_POSITION;
                atlasDataPath = DRACULAURA_ATLAS_DATA;
                scale = DRACULAURA_SCALE;
                break;
            case GameEnums.eCharacter.SPECTRA_VONDERGEIST:
                position = SPECTRA_VONDERGEIST_POSITION;
                atlasDataPath = SPECTRA_VONDERGEIST_ATLAS_DATA;
                scale = SPECTRA_VONDERGEIST_SCALE;
                break;
            case GameEnums.eCharacter.LAGOONA_BLUE:
                position = LAGOONA_BLUE_POSITION;
                atlasDataPath = LAGOONA_BLUE_ATLAS_DATA;
                scale = LAGOONA_BLUE_SCALE;
                break;
            case GameEnums.eCharacter.CLAWDEEN_WOLF:
                position = CLAWDEEN_WOLF_POSITION;
                atlasDataPath = CLAWDEEN_WOLF_ATLAS_DATA;
                break;
        }

        ResourceRequest atlasRequest = Resources.LoadAsync(atlasDataPath);
        // Yielding the ResourceRequest suspends the coroutine until the asynchronous load has
        // finished, so asset is ready on the next line.
        yield return atlasRequest;

        GameObject atlasObject = atlasRequest.asset as GameObject;
        // The asset must be a GameObject with a BudgeSpriteAtlasData component. If either is
        // missing, atlasData is null and the sprite, position and scale stay as they were.
        BudgeSpriteAtlasData atlasData = atlasObject != null ? atlasObject.GetComponent<BudgeSpriteAtlasData>() : null;
        
        if (atlasData != null)
        {
            m_CharacterSprite.UpdateOnlyTexture = false;
            m_CharacterSprite.AtlasData = atlasData;
            transform.localPosition = position;
            transform.localScale = scale;
            m_CharacterSprite.gameObject.SetActive(true);
        }

        // The callback runs whether or not the atlas loaded. It is cleared afterwards, so it fires
        // at most once per LoadMapCharacter call.
        if (m_OnMapCharacterLoaded != null)
        {
            m_OnMapCharacterLoaded();
            m_OnMapCharacterLoaded = null;
        }
    }
}
