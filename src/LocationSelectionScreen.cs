/*
 * Drives the map screen for one selected character. LoadMapCharacter records the character and
 * loads its sprite. OpenMap sets up every venue location and shows the end stamp when all rewards
 * for that character are earned, and CloseMap turns the locations and stamp off. Initialize must
 * come first, since it stores the play-button callback that OpenMap passes on to each location.
 * Each location reports the end of its bounce back here, and this screen counts those reports and
 * fires its own callback once enough have arrived.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocationSelectionScreen : MonoBehaviour
{
    #region Delegates
    public delegate void OnAllLocationsDoneBouncing();
    public delegate void PlayButtonPressed();
    #endregion
    
    private const string GAME_FLOW_SUFFIX = "GameFlow";
    
    /// <summary>
    /// Because this is false, each location receives its own list index as the second argument to
    /// MapLocation.Initialize; if it were true, every location would receive 0.
    /// </summary>
    public static readonly bool ALL_LOCATIONS_SIMULTANEOUS = false;

    private OnAllLocationsDoneBouncing m_OnAllLocationsDoneBouncing;
    private PlayButtonPressed m_OnPlayButtonPressed;
    
    private GameEnums.eCharacter m_SelectedCharacter;
    private bool m_IsOpen = false;
    
    /// <summary>
    /// Counts bounce reports against m_NumberOfAvailableLocations; both are reset to 0 once the
    /// target is reached.
    /// </summary>
    private int m_LocationsBounced;
    private int m_NumberOfAvailableLocations;

    [Header("Background")]
    [SerializeField]
    private Renderer m_MapBackground;

    [SerializeField]
    [Header("Character")]
    private MapCharacter m_MapCharacter;

    [Header("PlayButton")]
    [SerializeField]
    private EndStamp m_EndStamp;
    
    [Header("Locations")]
    [SerializeField]
    private List<MapLocation> m_VenueLocations = new List<MapLocation>();
    

    public OnAllLocationsDoneBouncing OnAllLocationsDoneBouncingDelegate
    {
        set { m_OnAllLocationsDoneBouncing = value; }
    }

    public PlayButtonPressed OnPlayButtonPressedDelegate
    {
        set { m_OnPlayButtonPressed = value; }
    }

    public GameEnums.eCharacter SelectedCharacter
    {
        get { return m_SelectedCharacter; }
    }

    public MapCharacter MapCharacter
    {
        get { return m_MapCharacter; }
    }

    public List<MapLocation> VenueLocations
    {
        get { return m_VenueLocations; }
    }

    public bool IsOpen
    {
        get { return m_IsOpen; }
    }
    
    /// <summary>
    /// Initializes the location selection screen variables
    /// </summary>
    public void Initialize(PlayButtonPressed onPlayButtonPressed)
    {
        // Stored before OpenMap runs, because SetupVenueLocations hands this callback to every
        // location.
        m_OnPlayButtonPressed = onPlayButtonPressed;

        InitMapBackground();
        TurnOffButtons();
        TurnOffInfoPanels();
        
        m_MapCharacter.Initialize();
    }

    /// <summary>
    /// Sets up and opens the map
    /// </summary>
    public void OpenMap()
    {
        // Passes false as the default value for the FreePlayMode key, then forwards the flag to
        // every location.
        bool freePlayMode = ConfigurationManager.Instance.GetBoolValue("FreePlayMode", false);
        SetupVenueLocations(freePlayMode);

        m_IsOpen = true;

        // Depends on m_SelectedCharacter, so LoadMapCharacter should have run for the intended
        // character before the map opens.
        if (CharacterProgressionManager.Instance.AreAllRewardsEarned(m_SelectedCharacter))
        {
            m_EndStamp.TurnOnStamp(m_SelectedCharacter);
        }
    }

    /// <summary>
    /// Closes the map
    /// </summary>
    public void CloseMap()
    {
        m_IsOpen = false;

        foreach (MapLocation location in m_VenueLocations)
        {
            location.TurnOffLocation();
        }

        TurnOffButtons();
    }

    /// <summary>
    /// Load the data for the current character 
    /// </summary>
    public void LoadMapCharacter(GameEnums.eCharacter character, MapCharacter.OnMapCharacterLoaded onMapCharacterLoaded)
    {
        m_SelectedCharacter = character;

        m_MapCharacter.LoadMapCharacter(character, onMapCharacterLoaded);
    }

    /// <summary>
    /// Turns off the info panels for all locations
    /// </summary>
    public void TurnOffInfoPanels()
    {
        foreach (MapLocation location in m_VenueLocations)
        {
            location.InfoPanel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Turns off the stamp
    /// </summary>
    public void TurnOffButtons()
    {
        m_EndStamp.TurnOffStamp();
    }


    #region Initialize
    /// <summary>
    /// Initializes the map background initial material vaues
    /// </summary>
    private void InitMapBackground()
    {
        // Keeps the material's RGB values and sets only alpha to 0, so the background starts fully
        // transparent.
        m_MapBackground.material.color = new Color(m_MapBackground.material.color.r, m_MapBackground.material.color.g, m_MapBackground.material.color.b, 0f);
    }

    /// <summary>
    /// Sets up the venue locations
    /// </summary>
    private void SetupVenueLocations(bool freePlayMode)
    {
        for (int i = 0; i < m_VenueLocations.Count; ++i)
        {
            m_LocationsBounced = 0;
            // The target is the current location's index in GameConstants.LOCATION_ORDER plus one.
            // If the current location is third in that order (index 2), three bounce reports are
            // needed. If IndexOf returns -1, the target is 0.
            m_NumberOfAvailableLocations = 1 + GameConstants.LOCATION_ORDER.IndexOf(CharacterProgressionManager.Instance.GetCurrentLocation(m_SelectedCharacter));
            // Every location reports its finished bounce to LocationDoneBouncing, which counts
            // toward the target set above.
            m_VenueLocations[i].OnLocationFinisedBouncingDelegate = LocationDoneBouncing;

            if (ALL_LOCATIONS_SIMULTANEOUS)
            {
                m_VenueLocations[i].Initialize(m_SelectedCharacter, 0, freePlayMode, m_OnPlayButtonPressed);
            }
            else
            {
                m_VenueLocations[i].Initialize(m_SelectedCharacter, i, freePlayMode, m_OnPlayButtonPressed);
            }
        }
    }

    private void LocationDoneBouncing(MapLocation mapLocation)
    {
        ++m_LocationsBounced;

        // Uses >= so the target counts as reached even when the counter has already passed it. The
        // outer callback fires only when the location that completed the count is the character's
        // current location and a listener is set. Otherwise the counters reset without any call.
        if (m_LocationsBounced >= m_NumberOfAvailableLocations)
        {
            m_LocationsBounced = 0;
            m_NumberOfAvailableLocations = 0;

            if (mapLocation.CurrentLocation == CharacterProgressionManager.Instance.GetCurrentLocation(m_SelectedCharacter) && m_OnAllLocationsDoneBouncing != null)
            {
                m_OnAllLocationsDoneBouncing();
            }
        }
    }
    #endregion
}
