using UnityEngine;
using System.Collections.Generic;
using System.IO;
using Utilities;
using PersistentData;

/// <summary>
/// Swaps one accessory (keyed by ID) between themes, preferring its "_GRAY" paintable variant, and
/// forwards colour and texture saves to the parent CharacterBuilder.
/// </summary>
public class CharacterCustomizationComponent : StepComponent
{

    [SerializeField]
    protected string m_GrayScaleKeyWord = GRAY;

    // This stores whatever the last theme that was looked. This makes it easier to customize extra parts of the character.
    protected string m_CurrentTheme;

    // Stores the ID of the current color. This is used by color dresser to set the color of the character.
    protected string m_ColorID;
    // Stores the last activated game objects when swapping themes.
    protected List<GameObject> m_LastActivatedGameObjects = new List<GameObject>();
    private const string GRAY = "_GRAY";
    #region Initialization

    private CharacterCustomization.Customizer m_CharacterCustomizer;
        private ParticleSystem m_ParticleSystem;
    /// <summary>
    /// This comp is in charge of swapping char pieces over and GRAY over them for the color dresser. !!
    /// </summary>

    private CharacterBuilder m_CharacterBuilder;

    public string CurrentTheme
    {
        get { return m_CurrentTheme; }
    }

    public string ColorID
    {
        get { return m_ColorID; }
        set { m_ColorID = value; }
    }

    public List<GameObject> LastActivatedGameObjects
    {
        get { return m_LastActivatedGameObjects; }
    }

    /// <summary>
    /// Finds the CharacterBuilder above this component and takes its customizer.
    /// </summary>
    protected virtual void Awake()
    {
        // Needs a CharacterBuilder above it whose Awake has already run, otherwise Customizer is
        // still null.
        m_CharacterBuilder = GetComponentInParent<CharacterBuilder>();
        m_CharacterCustomizer = m_CharacterBuilder.Customizer;
    }

    /// <summary>
    /// Handles the destruction of the MonoBehaviour.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_ParticleSystem = null;
        m_CharacterCustomizer = null;

        m_LastActivatedGameObjects.Clear();
        m_LastActivatedGameObjects = null;
    }

    #endregion

    #region Public functions

    // This method swaps the accessory on the character and stores what the new theme is in m_CurrentTheme.
    // This also enables the gray colored version of the accessory so that the user can paint the item.
    public virtual void SwapCharacterTheme(string theme)
    {
        m_CurrentTheme = theme;

        // If a gray variant exists, its objects are kept as the last activated set so later colour
        // ramps hit the gray layer; otherwise the plain objects are kept.
        m_LastActivatedGameObjects = m_CharacterCustomizer.SetAccessory(theme, ID + m_GrayScaleKeyWord, true);

        if (m_LastActivatedGameObjects.Count == 0)
        {
            m_LastActivatedGameObjects = m_CharacterCustomizer.SetAccessory(theme, ID, true);
        }
        else
        {
            m_CharacterCustomizer.SetAccessory(theme, ID, true);
        }

        m_ParticleSystem = GetComponentInChildren<ParticleSystem>();
        if (m_ParticleSystem == null)
        {
            m_ParticleSystem = GetComponentInChildren<ParticleSystem>();
        }

        // This enables the particles for the swap.
        if (m_ParticleSystem != null && m_LastActivatedGameObjects.Count > 0)
        {
            // Moved 5 units toward the camera on z so the particles draw in front of the item.
            m_ParticleSystem.transform.position = m_LastActivatedGameObjects[0].transform.position + new Vector3(0, 0, -5);
            m_ParticleSystem.Play();
        }
    }

    // This method takes the current swappable insert and enables it on the character.
    public virtual List<GameObject> EnableTheme(string theme, bool hideOtherThemesForAccessory = false, bool showParticles = false, string overwriteID = "")
    {
        // An empty or null overwriteID falls back to this component's ID.
        var id = string.IsNullOrEmpty(overwriteID) ? ID : overwriteID;
        // Unlike SwapCharacterTheme this passes false and does not change m_CurrentTheme or
        // m_LastActivatedGameObjects.
        List<GameObject> lastActvated = m_CharacterCustomizer.SetAccessory(theme, id + m_GrayScaleKeyWord, false);

        if (lastActvated.Count == 0)
        {
            lastActvated = m_CharacterCustomizer.SetAccessory(theme, id, false);
        }
        else
        {
            m_CharacterCustomizer.SetAccessory(theme, id, false);
        }

        m_ParticleSystem = GetComponentInChildren<ParticleSystem>();
        if (m_ParticleSystem == null && showParticles)
        {
            m_ParticleSystem = GetComponentInChildren<ParticleSystem>();
        }

        // This enables the particles for the swap.
        if (m_ParticleSystem != null && showParticles && lastActvated.Count > 0)
        {
            m_ParticleSystem.transform.position = lastActvated[0].transform.position + new Vector3(0, 0, -5);
            m_ParticleSystem.Play();
        }
        return lastActvated;
    }

    public virtual void SetAllBaseCharacterAccessories(string characterTheme)
    {
        m_CurrentTheme = characterTheme;
        m_CharacterCustomizer.EnableAllAccessoriesForTheme(characterTheme, true);
    }

    public virtual void EnableAnchors(string theme)
    {
        m_CharacterCustomizer.EnableAllAccessoriesForTheme(theme, false);
    }

    public virtual void SetColorRamp(string colorID, string character)
    {
        ColorID = colorID;
        m_CharacterBuilder.SetColorRamp(colorID, character, m_LastActivatedGameObjects);
    }

    public virtual void HideAccessory(string theme, string accessory)
    {
        m_CharacterCustomizer.HideAccessory(theme, accessory);
    }

    public virtual void HideAccessory(string accessory)
    {
        m_CharacterCustomizer.HideAccessory(accessory);
    }

    public virtual void SaveTextureForCharacter(string characterName, Texture2D texture)
    {
        // The file ID is <ID>/<characterName>, inside the current character's folder.
        m_CharacterBuilder.SaveTexture(Path.Combine(ID, characterName), texture);
    }

    public virtual Texture2D LoadTextureForCharacter(string characterName)
    {
        return m_CharacterBuilder.LoadTexture(Path.Combine(ID, characterName));
    }

    #endregion
}
