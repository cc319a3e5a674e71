using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using Utilities;
using PersistentData;

/// <summary>
/// Builds one selected character under its anchor, then restores its saved accessories, colour
/// ramps and painted textures from DataManager.
/// </summary>
public class CharacterBuilder : MonoBehaviour
{
    public GameObject m_StaticImage;
    public GameObject m_CharacterAnimation;

    private const string DEFAULT_THEME = "1";

    private const string COLOR_RAMP_PATH = "Textures/ColorRamps/";
    // Colorramps:
    protected const string DEFAULT_COLOR_RAMP_SHADER_NAME = "Landano Studios/Color Ramp";

    // This is the shader we should be using vvvv
    protected const string TEMP_COLOR_RAMP_SHADER_NAME = "Landano Studios/Auto-Greyscale Color Ramp";

    // This will store the name of the current character.
    // name + Image is the name of the static image.
    private string m_CurrentCharacter = string.Empty;

    private CharacterCustomization.Customizer m_Customizer;
    // The saved data of the current character's look. This is pulled from DataManager.
    private CharacterData m_CharacterData;

    // This is a dictionary that tarks what items are saved for the current character. <Accessory,Theme>
    private Dictionary<string, string> m_SavedItems = new Dictionary<string, string>();

    // This is a dictionary that tarks what items colors are saved for the current character. <Accessory,ColorRampID>
    private Dictionary<string, string> m_SavedColors = new Dictionary<string, string>();

    private ResourceAssetLoader.Loader m_Loader;

    // Stores the characters and anchors.
    [SerializeField]
    protected StringGameObjectDictionary m_CharacterAnchors = new StringGameObjectDictionary();

    public const string CUSTOM_TEXTURE_SAVE_PATH = "Textures";

    private bool m_Initialized;
    public bool IsInitialized
    {
        get { return m_Initialized; }
    }


    public CharacterCustomization.Customizer Customizer
    {
        get { return m_Customizer; }
    }

	#region Initialization
	
	/// <summary>
	/// Both lookups index [0], so Awake throws if no Customizer or Loader exists among the
	/// children, inactive ones included.
	/// </summary>
	private void Awake()
    {
        // m_Loader is used to load the different characters.
        m_Customizer = GetComponentsInChildren<CharacterCustomization.Customizer>(true)[0];
        m_Loader = GetComponentsInChildren<ResourceAssetLoader.Loader>(true)[0];
    }

    /// <summary>
    /// Handles the destruction of the MonoBehaviour.
    /// </summary>
    void OnDestroy()
    {
        m_CharacterAnimation = null;
        m_CharacterData = null;
        m_Customizer = null;
    }

    /// <summary>
    /// Initializes the <see cref="CharacterBuilder"/>. Figures out which character to load and populate
    /// save data for it.
    /// </summary>
    /// <param name="selectedCharacter">Selected character.</param>
    public void Initialize(GameEnums.eCharacter? selectedCharacter)
    {
        // A null character leaves the builder uninitialised, so a later call with a value can
        // still build it.
        if (!selectedCharacter.HasValue)
        {
            return;
        }

        // The flag is set before any loading, so a failure below still blocks every later
        // Initialize call.
        if (m_Initialized)
        {
            return;
        }
        m_Initialized = true;

        // Get the correct character and load it's look.
        m_CurrentCharacter = StepActivitiesEnums.EnumToAssetName(selectedCharacter.ToString());
        m_CharacterData = DataManager.Instance.GetPersistentData<CharacterData>(m_CurrentCharacter);
        // The static image and animation are loaded only once; if m_CharacterAnimation is already
        // assigned, loading is skipped and only the customizer and look are reapplied.
        if (m_CharacterAnimation == null)
        {
            // We don't swap the loaded sprites for the animations, they are always turned on and off.
            m_StaticImage = m_Loader.LoadAndAssignAssetAsChildren(m_CurrentCharacter + "Image", m_CharacterAnchors[m_CurrentCharacter].transform, false, true,
                                                                   false);
            m_StaticImage.SetActive(false);

            m_CharacterAnimation = m_Loader.LoadAndAssignAssetAsChildren(m_CurrentCharacter, m_CharacterAnchors[m_CurrentCharacter].transform, true, false,
                                                                          false);
        }

        // The sheet name must be set before Initialize so the customizer reads the current
        // character's data.
        m_Customizer.CharacterSheetName = m_CurrentCharacter;
        m_Customizer.Initialize();

        // Set the character's look.
        SetCharacterLook();
    }

    /// <summary>
    /// Gets the saved theme for a given item. This is currently only used for non-step data.
    /// </summary>
    /// <returns>The saved theme for item.</returns>
    /// <param name="accessory">Accessory.</param>
    public string GetSavedThemeForAccessory(string accessory)
    {
        if (m_SavedItems.ContainsKey(accessory))
        {
            return m_SavedItems[accessory];
        }
        return null;
    }

    /// <summary>
    /// Gets the saved color ramp for an accessory. This is currently only used for non-step data.
    /// </summary>
    /// <returns>The saved color for accessory.</returns>
    /// <param name="accessory">Accessory.</param>
    public string GetSavedColorForAccessory(string accessory)
    {
        if (m_SavedColors.ContainsKey(accessory))
        {
            return m_SavedColors[accessory];
        }
        return null;
    }

    /// <summary>
    /// Adds the color to a gameobject.
    /// </summary>
    /// <param name="colorID">Color I.</param>
    /// <param name="character">Character.</param>
    /// <param name="LastActivatedGameObjects">Last activated game objects.</param>
    public virtual void SetColorRamp(string colorID, string character, List<GameObject> LastActivatedGameObjects)
    {

		// The ramp path is built as ColorRamps/<character>/Clothing/<colorID> and loaded from
		// Resources, with no file extension.
		string shaderName = DEFAULT_COLOR_RAMP_SHADER_NAME;
		Shader rampShader = Shader.Find(shaderName);
        string colorRampPath = Path.Combine(COLOR_RAMP_PATH, character + "/");
        colorRampPath = Path.Combine(colorRampPath, "Clothing/");
        
        colorRampPath = Path.Combine(colorRampPath, colorID);

        // A missing shader or ramp only logs and returns, so the objects keep their previous
        // material.
        if (rampShader == null)
        {
			Debug.Log("Could not find shader : " + shaderName);
            return;
        }

        Texture rampTexture = Resources.Load<Texture>(colorRampPath);

        if (rampTexture == null)
        {
            Debug.Log("Could not find ColorRamp : " + colorRampPath);
            return;
        }

        // Only the first renderer found under each object gets the ramp; other child renderers
        // keep their material.
        for (int i = 0; i < LastActivatedGameObjects.Count; ++i)
        {
            Renderer[] childRenders = LastActivatedGameObjects[i].GetComponentsInChildren<Renderer>(true);
            if (childRenders != null && childRenders.Length > 0)
            {
                // Renderer.material gives each renderer its own material instance, so the change
                // does not reach other objects sharing the asset.
                childRenders[0].material.shader = rampShader;
                childRenders[0].material.SetTexture("_RampTex", rampTexture);
                // White with alpha 1 undoes the alpha 0 set by SetTransparentColor.
                childRenders[0].material.color = new Color(1, 1, 1, 1);
            }
        }
    }

    /// <summary>
    /// Sets the color to transparent.
    /// </summary>
    /// <param name="LastActivatedGameObjects">Last activated game objects.</param>
    public virtual void SetTransparentColor(List<GameObject> LastActivatedGameObjects)
	{
		// Alpha 0 hides the gray layer while keeping the object active; only the first renderer of
		// each object is changed.
		for (int i = 0; i < LastActivatedGameObjects.Count; ++i)
		{
			Renderer[] childRenders = LastActivatedGameObjects[i].GetComponentsInChildren<Renderer>(true);
			if (childRenders != null && childRenders.Length > 0)
			{
				childRenders[0].material.color = new Color(1, 1, 1, 0);
			}
		}
	}

    /// <summary>
    /// Saves the texture to the device.
    /// </summary>
    /// <param name="textureID">Texture I.</param>
    /// <param name="texture">Texture.</param>
    public virtual void SaveTexture(string textureID, Texture2D texture)
    {
        // Files go under persistentDataPath/Textures/<character>/, so each character keeps its own
        // painted textures; before Initialize the character name is empty.
        string savePath = Path.Combine(Application.persistentDataPath, Path.Combine(CUSTOM_TEXTURE_SAVE_PATH, m_CurrentCharacter));
        ImageManager.SaveTextureToDisk(savePath, textureID, texture);
    }

    /// <summary>
    /// Loads the texture from the device.
    /// </summary>
    /// <returns>The texture.</returns>
    /// <param name="textureID">Texture I.</param>
    public virtual Texture2D LoadTexture(string textureID)
    {
        string savePath = Path.Combine(Application.persistentDataPath, Path.Combine(CUSTOM_TEXTURE_SAVE_PATH, m_CurrentCharacter));
        return ImageManager.LoadTextureFromDisk(savePath, textureID);
    }

    #endregion

    #region private Methods

    // This function sets the characters look based on what was saved in DataManager.
    protected virtual void SetCharacterLook()
    {
        // This takes all of the accessories that are on the character's default look and sets them as active.
        m_Customizer.EnableAllAccessoriesForTheme(DEFAULT_THEME, true);

        // Anchor objects are enabled with the second argument false, unlike the default theme.
        m_Customizer.EnableAllAccessoriesForTheme("Anchor", false);

        // This goes through the saved data for the current character
        // and collects all of the items that are supposed to be different from the default look.
        Dictionary<string, string> allItems = m_CharacterData.Data;
        // Keys ending in "_Color" hold ramp IDs and are stored under the accessory name with the
        // suffix removed; e.g. "Hair_Color" → "Hair". Null values are skipped. Any key containing
        // "_Color" is treated this way.
        foreach (var item in allItems)
        {
            if (item.Value == null)
            {
                continue;
            }

            // This handles color items. These are mixed in with the clothing and accessory saves.
            if (item.Key.Contains("_Color"))
            {
                // Saved dictionaries are never cleared, so entries from an earlier call stay and
                // are overwritten key by key.
                if (m_SavedColors.ContainsKey(item.Key.Replace("_Color", string.Empty)))
                {
                    m_SavedColors[item.Key.Replace("_Color", string.Empty)] = item.Value;
                }
                else
                {
                    m_SavedColors.Add(item.Key.Replace("_Color", string.Empty), item.Value);
                }
            }// This is one of the clothes or accessories.
            else
            {
                if (m_SavedItems.ContainsKey(item.Key))
                {
                    m_SavedItems[item.Key] = item.Value;
                }
                else
                {
                    m_SavedItems.Add(item.Key, item.Value);
                }
            }
        }

        // This function enables the needed accessories and applies the saved color ramps.
        CustomizeCharacter();
    }

    // This function only handles the colorID's that are on the character's model.
    // Everything that is colored on non-step contrller characters is referred to as a Color.
    protected virtual void CustomizeCharacter()
    {
        List<GameObject> LastActivatedGameObjects;
        // With no saved items, only the gray layers are hidden and saved textures are not loaded
        // at all.
        if (m_SavedItems.Count > 0)
        {
            // This section turns on the regular items in the looks.
            foreach (var item in m_SavedItems)
            {
                // Both the plain item and its "_GRAY" variant are enabled; the ramp only goes on
                // the gray variant.
                m_Customizer.SetAccessory(item.Value, item.Key, true);

                // This section turns on the items that needs a color ramp put on them.
                LastActivatedGameObjects = m_Customizer.SetAccessory(item.Value, item.Key + "_GRAY", true);

                // If that is found this will add the color ramp.
                if (m_SavedColors.ContainsKey(item.Key) && LastActivatedGameObjects.Count > 0)
                {
                    SetColorRamp(m_SavedColors[item.Key], m_CurrentCharacter, LastActivatedGameObjects);
                }
            }
        }
        else
        {//this is to hide all the Grey things when idle
            LastActivatedGameObjects = new List<GameObject>();
            List<string> keys = m_Customizer.GetAllAccessoriesForTheme(DEFAULT_THEME);
            foreach(var k in keys)
            {
                if (k.EndsWith("_GRAY"))
                {
                    LastActivatedGameObjects.AddRange(m_Customizer.GetAllGameObjectForAccessory(k));
                }
            }
            SetTransparentColor(LastActivatedGameObjects);
            return;
        }

        // This section loads the textures onto the specified anchors. Anchors are objects that need to be textured.
        // These are things like hair, nail, coloringcanvas, ...
        ColoringStepComponent[] anchors = GetComponentsInChildren<ColoringStepComponent>(true);

        for (int i = 0; i < anchors.Length; ++i)
        {
            // Each coloring anchor looks up its texture by its GameObject name; a missing file
            // leaves the canvas as it is.
            Texture2D texture = LoadTexture(anchors[i].gameObject.name);
            if (texture != null)
            {
                anchors[i].ColoringCanvas.CanvasTexture = texture;
            }
        }
    }
    #endregion
}
