/*
 * Drives one map location's look and behaviour for a chosen character. Initialize reads the
 * character's progression to pick a state and set the button sprite, then either schedules the
 * reward reveal payoff or a staggered start of the bounce sequence. StartBouncyVisuals shows the
 * dot and starts three timers that bring in the button, arrow and info panel in turn. The
 * bounce-done callback reveals pending reward stamps, pulses the button, notifies the listener and
 * runs the gold payoff. Pressing the button, which is wired only in free play mode, loads a game
 * flow chosen from the character's progression.
 */
using System.Collections.Generic;
using UnityEngine;
using TelraTia.Extensions;

/// <summary>
/// The MapLocation class is responsible for regulating the appearance and state of each map location.
/// Clicking a map location will go to the character specific Game Flow, and the character type and location enum 
/// will be passed through the listener and Task chain.
/// There are three possible states for a map location:
/// <br>
/// State 1: Current map location
/// State 2: Not a current map location (already unlocked or still locked)
/// State 3: Gold Button (All Game Location Rewards are earned)
/// </summary>
public class MapLocation : MonoBehaviour
{
#region object members

	#region const

	/// <summary>
	/// Appended to the character's asset name to build the flow name; FREE_PLAY goes in front of it
	/// for free play, giving a name ending in FreePlayGameFlow instead of GameFlow.
	/// </summary>
	private const string GAME_FLOW_SUFFIX = "GameFlow";
	private const string FREE_PLAY        = "FreePlay";

	// VO
	private const float MAP_STAMP_REWARD_DELAY_TIME = 0.5f;

	// bouncy delays
	private const float LOCATION_DELAY_TIME = 0.1f;
	/// <summary>
	/// Offsets from StartBouncyVisuals: the button appears at 0.2 s, the arrow at 0.5 s and the
	/// info panel at 0.7 s.
	/// </summary>
	private const float TIME_FOR_BUTTON     = 0.2f;
	private const float TIME_FOR_ARROW      = 0.5f;
	private const float TIME_FOR_INFO_PANEL = 0.7f;

	#endregion

	#region Delegates

	/// <summary>
	/// Raised with this location once its bounce sequence ends, after any reward stamps have been
	/// triggered.
	/// </summary>
	public delegate void OnLocationFinishedBouncing(MapLocation location);
	private OnLocationFinishedBouncing            m_OnLocationFinisedBouncing;
	private LocationSelectionScreen.PlayButtonPressed m_OnMapLocationButtonPressed;

	#endregion

	private GameEnums.eCharacter m_SelectedCharacter;

	private enum eMapLocationState
	{
		AVAILABLE,
		REVEAL_REWARD,
		GOLD_REWARD,
		COMPLETED
	}

	[Header("Location")]
	[SerializeField] private GameEnums.eLocation	 m_Location;
	[SerializeField] private MapLocationButton       m_LocationButton;
	[SerializeField] private MapInfoPanel            m_InfoPanel;
	[SerializeField] private BouncyScale 	    	 m_Arrow;
	[SerializeField] private BouncyScale 	    	 m_Dot;
	[SerializeField] private DottedLine 			 m_DottedLine;

	[Header("Rewards"), SerializeField] private MapLocationReward[] m_VenueLocationRewards;

	[Header("SFX")]
	[SerializeField] private AudioClip				m_DotSFX;
	[SerializeField] private AudioClip				m_IconSFX;
	[SerializeField] private AudioClip				m_InfoPanelSFX;

	/// <summary>
	/// Set by Initialize. MapRevealPayoff moves REVEAL_REWARD to AVAILABLE and MapGoldPayoff moves
	/// GOLD_REWARD to COMPLETED, and the state gates the pulse, the info panel and the gold payoff.
	/// </summary>
	private MapLocation.eMapLocationState m_MapLocationState;

	/// <summary>
	/// Created with zero duration; each Start call supplies the real delay.
	/// </summary>
	private Timer m_StartDelayTimer = new Timer(0f);
	private Timer m_ButtonTimer 	= new Timer(0f);
	private Timer m_ArrowTimer  	= new Timer(0f);
	private Timer m_InfoPanelTimer  = new Timer(0f);
	private Timer m_DelayGoldRevealTimer = new Timer(0f);
	
#endregion

	public MapLocation.OnLocationFinishedBouncing OnLocationFinisedBouncingDelegate { set { m_OnLocationFinisedBouncing = value; } }
	public MapInfoPanel InfoPanel 			{ get { return m_InfoPanel; } }
	public GameEnums.eLocation CurrentLocation 	{ get { return m_Location; } }
	public MapLocationButton LocationButton { get { return m_LocationButton; } }

	public void Update()
	{
	    // Timers advance only while the game is unpaused, so pausing freezes every pending delay
	    // of this location.
	    if (!PauseManager.Instance.IsPaused)
	    {
	        if (m_StartDelayTimer != null)
            {
                m_StartDelayTimer.Update();
            }

            if (m_ButtonTimer != null)
            {
                m_ButtonTimer.Update();
            }

            if (m_ArrowTimer != null)
            {
                m_ArrowTimer.Update();
            }

            if (m_InfoPanelTimer != null)
            {
                m_InfoPanelTimer.Update();
            }

            if (m_DelayGoldRevealTimer != null)
            {
                m_DelayGoldRevealTimer.Update();
            }
        }
	}

	/// <summary>
	/// Initializes the specified character, index of the location, and free play mode.
	/// </summary>
	/// <param name="character">Character.</param>
	/// <param name="indexOfLocation">Index of location.</param>
	/// <param name="freePlayMode">If set to <c>true</c> free play mode.</param>
	public void Initialize(GameEnums.eCharacter character, int indexOfLocation, bool freePlayMode, LocationSelectionScreen.PlayButtonPressed onMapLocationButtonPressed)
	{
		m_OnMapLocationButtonPressed = onMapLocationButtonPressed;
		// Locked locations skip all setup and are hidden by TurnOffLocation.
		if(CharacterProgressionManager.Instance.IsLocationUnlocked(character, m_Location))
		{
			// Branches are checked in priority order: a pending gold payoff here wins over a
			// pending map reward here, which wins over the completed test. The GOLD_REWARD branch
			// sets no button sprite.
			if(CharacterProgressionManager.Instance.DoesCharacterHaveMapGoldReward(character) && CharacterProgressionManager.Instance.MapGoldPayoffLocationForCharacter(character) == m_Location)
			{
				m_MapLocationState = MapLocation.eMapLocationState.GOLD_REWARD;
			}
			else if(CharacterProgressionManager.Instance.DoesCharacterHaveMapReward(character) && CharacterProgressionManager.Instance.MapPayoffLocationForCharacter(character) == m_Location)
			{
				m_MapLocationState = MapLocation.eMapLocationState.REVEAL_REWARD;
				m_LocationButton.SetAvailableButton(m_Location);
			}
			else if(	(GameConstants.LOCATION_ORDER.IndexOf(m_Location) < GameConstants.LOCATION_ORDER.IndexOf(CharacterProgressionManager.Instance.GetCurrentLocation(character))) 
					 || (CharacterProgressionManager.Instance.NumberOfRewardsEarnedForCharacter(character) >= GameConstants.NUMBER_OF_LOCATIONS * CharacterProgressionManager.NUMBER_OF_REWARDS_PER_LOCATION))
			{
				m_MapLocationState = MapLocation.eMapLocationState.COMPLETED;
				m_LocationButton.SetGoldButton(m_Location);
			}
			else
			{
				m_MapLocationState = MapLocation.eMapLocationState.AVAILABLE;
				m_LocationButton.SetAvailableButton(m_Location);
			}

			// Must be set before the VO and payoff calls below, which read m_SelectedCharacter.
			m_SelectedCharacter = character;

			m_ButtonTimer.m_OnDone += ButtonTimerOnDone;
			m_ArrowTimer.m_OnDone  += ArrowTimerOnDone;

			// Completed locations never get this handler, so the timer never shows their info
			// panel.
			if(m_MapLocationState != MapLocation.eMapLocationState.COMPLETED)
			{
				m_InfoPanelTimer.m_OnDone += InfoPanelTimerOnDone;
			}

			if(m_DottedLine != null)
			{
				m_DottedLine.Initialize();
			}

			SetupLocationButton(freePlayMode);
			// True when some reward here is earned but its stamp is not yet revealed; it
			// suppresses the welcome VO below.
			bool locationHasReward = InitRewards(character);
				
			if(m_MapLocationState == MapLocation.eMapLocationState.REVEAL_REWARD)
			{
				CharacterProgressionManager.Instance.OnMapPayoffStarted(character);
				m_StartDelayTimer.m_OnDone += MapRevealPayoff;
				// Waits for the earlier locations' stagger plus this location's button, stamp and
				// panel delays. For index 3 that is 2 * 0.1 + 0.2 + 0.5 + 0.7 + 0.5 = 2.1 s; index
				// 0 gives 1.8 s.
				m_StartDelayTimer.Start(((indexOfLocation - 1) * LOCATION_DELAY_TIME) + TIME_FOR_BUTTON + MAP_STAMP_REWARD_DELAY_TIME + TIME_FOR_INFO_PANEL + MAP_STAMP_REWARD_DELAY_TIME);
			}
			else
			{
				// With no rewards earned the new-location VO plays, and PlayNewLocationVO then
				// skips its completed-all line. Otherwise only the current location without a
				// pending stamp plays its welcome VO.
				if(CharacterProgressionManager.Instance.NumberOfRewardsEarnedForCharacter(character) == 0)
				{
					PlayNewLocationVO();
				}
				else if(GameConstants.LOCATION_ORDER.IndexOf(m_Location) == GameConstants.LOCATION_ORDER.IndexOf(CharacterProgressionManager.Instance.GetCurrentLocation(character)) && !locationHasReward)
				{
					PlayWelcomeVO();
				}
				
				if(m_DottedLine != null)
				{
					m_DottedLine.Show();
				}

				if(indexOfLocation > 0)
				{
					m_StartDelayTimer.m_OnDone += StartDelayTimerOnDone;
					// Staggers locations by 0.1 s per index, so index 2 starts its bounce after
					// 0.2 s; index 0 starts at once.
					m_StartDelayTimer.Start(indexOfLocation * LOCATION_DELAY_TIME);
				}
				else
				{
					StartBouncyVisuals();
				}
			}
		}
		else
		{
			TurnOffLocation();
		}
	}

	/// <summary>
	/// Launchs the game flow.
	/// </summary>
	public void LaunchGameFlow()
	{ 
		if(m_OnMapLocationButtonPressed != null)
		{
			m_OnMapLocationButtonPressed();
		}

		Dictionary<string, object> parameterDictionary = new Dictionary<string, object>();
		parameterDictionary.Add("CharacterType", m_SelectedCharacter);
		parameterDictionary.Add("SelectedLocation", m_Location);
		string gameFlowName = string.Empty;
		// Only the character's current location, with rewards still to earn, launches the
		// progression flow. Any other location, or a character with every reward, gets the free
		// play flow with FreePlayMode true.
		if(CharacterProgressionManager.Instance.GetCurrentLocation(m_SelectedCharacter) == m_Location && !CharacterProgressionManager.Instance.AreAllRewardsEarned(m_SelectedCharacter))
		{
			parameterDictionary.Add("FreePlayMode", false);
			gameFlowName = m_SelectedCharacter.ToString().EnumToAssetName() + GAME_FLOW_SUFFIX;
		}
		else
		{
			parameterDictionary.Add("FreePlayMode", true);
			gameFlowName = m_SelectedCharacter.ToString().EnumToAssetName() + FREE_PLAY + GAME_FLOW_SUFFIX;
		}

		StepManager.Instance.LoadGameFlow(gameFlowName, parameterDictionary);
	}

	/// <summary>
	/// Initializes the venue rewards for the selected character.
	/// </summary>
	/// <returns>True if a reward has been earned but not revealed</returns>
	/// <param name="character">Character enum</param>
	private bool InitRewards(GameEnums.eCharacter character)
	{
		bool appearsToHaveReward = false;
		// Every reward is initialized with no early exit, so each sets its own icon even after one
		// reports a pending reveal.
		for(int i = 0; i < m_VenueLocationRewards.Length; i++)
		{
			if(m_VenueLocationRewards[i].Initialize(character, m_Location, i))
			{
				appearsToHaveReward = true;
			}
		}

		return appearsToHaveReward;
	}

	/// <summary>
	/// Starts the bouncy visuals.
	/// </summary>
	private void StartBouncyVisuals()
	{
		m_Dot.Initialize();
		m_Dot.gameObject.SetActive(true);
		m_Dot.StartBounce();

		AudioManager.Instance.PlaySFX(m_DotSFX);

		if(m_LocationButton != null)
		{
			m_LocationButton.BouncyScale.Initialize();
		} 
		
		// Completed locations end their sequence on the arrow's bounce-done event and give the
		// info panel no callbacks. Other states hand LocationFinishedBouncing and SetGoldButton to
		// the info panel instead.
		if(m_MapLocationState == MapLocation.eMapLocationState.COMPLETED)
		{
			m_Arrow.OnBounceDoneDelegate += LocationFinishedBouncing;
			m_InfoPanel.Initialize(null, null);
		}
		else
		{
			m_InfoPanel.Initialize(LocationFinishedBouncing, SetGoldButton);
		}

		m_Arrow.Initialize();
		
		// All three timers start together, so their durations are offsets from this call rather
		// than from each other.
		m_ButtonTimer.Start(TIME_FOR_BUTTON);
		m_ArrowTimer.Start(TIME_FOR_ARROW);
		m_InfoPanelTimer.Start(TIME_FOR_INFO_PANEL);
	}

	/// <summary>
	/// Sets the location button to the gold button.
	/// </summary>
	private void SetGoldButton()
	{
		m_LocationButton.SetGoldButton(m_Location);
	}

	public void TurnOffLocation()
	{
		if(m_DottedLine != null)
		{
			m_DottedLine.Hide();
		}
		m_Dot.gameObject.SetActive(false);
		m_Arrow.gameObject.SetActive(false);
		m_InfoPanel.gameObject.SetActive(false);
		m_LocationButton.StopPulse();

		if(m_LocationButton != null)
		{
			m_LocationButton.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Maps the reveal payoff.
	/// </summary>
	private void MapRevealPayoff()
	{
		// Removed first so a later Start of the shared start timer does not rerun the payoff.
		m_StartDelayTimer.m_OnDone -= MapRevealPayoff;
		if(m_DottedLine != null)
		{
			// The bounce sequence starts from the dotted line's completion callback, after its
			// payoff animation.
			m_DottedLine.OnLineCompletedDelegate = StartBouncyVisuals;
			m_DottedLine.StartPayoff();
			m_MapLocationState = MapLocation.eMapLocationState.AVAILABLE;

			PlayNewLocationVO();
		}
	}

	/// <summary>
	/// Maps the gold payoff.
	/// </summary>
	private void MapGoldPayoff()
	{
		// The state check plus the switch to COMPLETED makes this act at most once. It does
		// nothing for locations without a gold payoff here.
		if(m_MapLocationState == MapLocation.eMapLocationState.GOLD_REWARD)
		{
			CharacterProgressionManager.Instance.OnMapGoldPayoffStarted(m_SelectedCharacter);
			m_InfoPanel.StartBounceDown();

			m_MapLocationState = MapLocation.eMapLocationState.COMPLETED;
		}
	}

	/// <summary>
	/// Setups the location button.
	/// </summary>
	/// <param name="freePlayMode">If set to <c>true</c> free play mode.</param>
	private void SetupLocationButton(bool freePlayMode)
	{
		if(m_LocationButton != null)
		{
			if(freePlayMode)
			{
				// Removing before adding keeps a single subscription when Initialize runs more
				// than once.
				m_LocationButton.ButtonFiredResponse -= LocationButtonFire;
				m_LocationButton.ButtonFiredResponse += LocationButtonFire;
			} 
			else
			{
				// Outside free play the box collider is disabled so the button can't be pressed,
				// and LocationButtonFire is not attached.
				BoxCollider boxCollider = m_LocationButton.GetComponent<BoxCollider>();
				if(boxCollider != null)
				{
					boxCollider.enabled = false;
				}
			}
		}
	}

	/// <summary>
	/// Starts the delay timer on done.
	/// </summary>
	private void StartDelayTimerOnDone()
	{
		// Each OnDone handler removes itself on firing because Initialize adds it again each time
		// it runs. This keeps one call per timer start.
		m_StartDelayTimer.m_OnDone -= StartDelayTimerOnDone;
		StartBouncyVisuals();
	}

	/// <summary>
	/// Buttons the timer on done.
	/// </summary>
	private void ButtonTimerOnDone()
	{
		m_ButtonTimer.m_OnDone -= ButtonTimerOnDone;
		if(m_LocationButton != null)
		{
			m_LocationButton.gameObject.SetActive(true);
			m_LocationButton.BouncyScale.StartBounce();

			AudioManager.Instance.PlaySFX(m_IconSFX);
		}
	}

	/// <summary>
	/// Arrows the timer on done.
	/// </summary>
	private void ArrowTimerOnDone()
	{
		m_ArrowTimer.m_OnDone -= ArrowTimerOnDone;
		m_Arrow.gameObject.SetActive(true);
		m_Arrow.StartBounce();
	}

	/// <summary>
	/// Infoes the panel timer on done.
	/// </summary>
	private void InfoPanelTimerOnDone()
	{
		m_InfoPanelTimer.m_OnDone -= InfoPanelTimerOnDone;
		// Rechecks the state when the timer fires, not only when the handler was attached.
		if(m_MapLocationState != MapLocation.eMapLocationState.COMPLETED)
		{
			m_InfoPanel.gameObject.SetActive(true);
			m_InfoPanel.StartBounceUp();

			AudioManager.Instance.PlaySFX(m_InfoPanelSFX);
		}
	}

	/// <summary>
	/// Locations the finished bouncing.
	/// </summary>
	private void LocationFinishedBouncing()
	{
		m_Arrow.OnBounceDoneDelegate -= LocationFinishedBouncing;
		m_InfoPanel.UnregisterBounceUpDelegate(LocationButtonFire);

		bool needsDelay = false;
		// Every reward is tried. The first one that starts a reveal sets needsDelay and later
		// results are ignored, so several stamps can animate together.
		for(int i = 0; i < m_VenueLocationRewards.Length; i++)
		{	
			if(needsDelay)
			{
				m_VenueLocationRewards[i].TryShowMapStampReward(m_SelectedCharacter, transform);
			}
			else
			{
				needsDelay = m_VenueLocationRewards[i].TryShowMapStampReward(m_SelectedCharacter, transform);
			}
		}

		// Only an available location pulses; after MapRevealPayoff the state is AVAILABLE here
		// too.
		if(m_MapLocationState == MapLocation.eMapLocationState.AVAILABLE)
		{
			m_LocationButton.StartPulse();
		}

		if(m_OnLocationFinisedBouncing != null)
		{
			m_OnLocationFinisedBouncing(this);
		}

		// When a stamp reveal has started, the gold payoff waits 0.5 s for it. The handler is
		// assigned, replacing any earlier one.
		if(needsDelay)
		{
			m_DelayGoldRevealTimer.m_OnDone = MapGoldPayoff;
			m_DelayGoldRevealTimer.Start(MAP_STAMP_REWARD_DELAY_TIME);
		}
		else
		{
			MapGoldPayoff();
		}
	}

	private void PlayNewLocationVO()
	{	
		// Plays the completed-all VO first whenever the character has earned any reward, then the
		// location's own event.
		if(CharacterProgressionManager.Instance.NumberOfRewardsEarnedForCharacter(m_SelectedCharacter) != 0)
		{
			VOController.Instance.PlayRandomVO(VOConstants.LOCATION_COMPLETED_ALL);
		}
		
		string voEvent = null;
		// Locations outside these four cases leave voEvent null and play nothing.
		switch(m_Location)
		{
			case GameEnums.eLocation.MONSTER_HIGH:
				voEvent = "MAP_NEW_MONSTER_HIGH_LOCATION";
				break;

			case GameEnums.eLocation.HAUNTLYWOOD:
				voEvent = "MAP_NEW_HAUNTLYWOOD_LOCATION";
				break;

			case GameEnums.eLocation.BOO_YORK:
				voEvent = "MAP_NEW_BOO_YORK_LOCATION";
				break;

			case GameEnums.eLocation.SCARIS:
				voEvent = "MAP_NEW_SCARIS_LOCATION";
				break;
		}

		if(!string.IsNullOrEmpty(voEvent))
		{
			VOController.Instance.PlayVO(new VOController.sVOInfo(voEvent));
		}
	}

	private void PlayWelcomeVO()
	{
		string voEvent = null;
		// Same mapping as PlayNewLocationVO but with welcome events and no completed-all line.
		switch(m_Location)
		{
			case GameEnums.eLocation.MONSTER_HIGH:
				voEvent = "MH_WELCOME_EVENT";
				break;

			case GameEnums.eLocation.HAUNTLYWOOD:
				voEvent = "HAUNTLYWOOD_WELCOME_EVENT";
				break;

			case GameEnums.eLocation.BOO_YORK:
				voEvent = "BOO_YORK_WELCOME_EVENT";
				break;

			case GameEnums.eLocation.SCARIS:
				voEvent = "SCARIS_WELCOME_EVENT";
				break;
		}

		if(!string.IsNullOrEmpty(voEvent))
		{
			VOController.Instance.PlayVO(new VOController.sVOInfo(voEvent));
		}
	}

	/// <summary>
	/// Locations the button fire.
	/// </summary>
	private void LocationButtonFire()
	{
		LaunchGameFlow();
	}
}
