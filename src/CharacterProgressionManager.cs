/*
 * Keeps one CharacterProgression per character in a lazily created singleton and persists each as
 * a JSON string through SaveManager. Initialize must run first: it builds the dictionary by
 * loading every character's save, and every query indexes that dictionary. OnRewardEarned advances
 * a character's reward count and, on every third reward, marks stamp and gold payoffs for the
 * current location and, if one remains, unlocks the next location; the payoff-started methods
 * clear those pending flags. Each change is saved at once, and the Reset methods clear progress
 * together with requests, achievements and saved payoff states.
 */
using System.Collections.Generic;
using TelraTia.Extensions;

public class CharacterProgressionManager 
{
	#region Consts
	private const string FRANKIE_STEIN_SAVE_KEY = "FrankieSteinSave";
	private const string DRACULAURA_SAVE_KEY = "DraculauraSave";
	private const string LAGOONA_BLUE_SAVE_KEY = "LagoonaBlueSave";
	private const string CLAWDEEN_WOLF_SAVE_KEY = "ClawdeenWolfSave";
	private const string ABBEY_BOMINABLE_SAVE_KEY = "AbbeyBominableSave";
	private const string SPECTRA_VONDERGEIST_SAVE_KEY = "SpectraVondergeistSave";
	/// <summary>
	/// Rewards per location; reward counts, completion checks and reward list positions all step in
	/// multiples of this.
	/// </summary>
	public const int NUMBER_OF_REWARDS_PER_LOCATION = 3;

	/// <summary>
	/// Prefix of the saved payoff-completed flags: one per character for the gallery source, plus
	/// one shared flag for the main menu source.
	/// </summary>
	private const string PAYOFF_COMPLETED_KEY = "GHOULERY_PAYOFF_COMPLETED_";
	private const string PAYOFF_CURRENT_SOURCE = "CUSTOM_GALLERY";
	private const string PAYOFF_CURRENT_SOURCE2 = "MAIN_MENU_VIEW";
	#endregion

	private static CharacterProgressionManager m_Instance;

	private Dictionary<GameEnums.eCharacter, CharacterProgression> m_CharacterProgressionDictionary;

	/// <summary>
	/// Caches a true result of AreAllRewardsEarned; cleared by both Reset overloads and by
	/// ResetAllRewardsEarned.
	/// </summary>
	private bool m_AreAllRewardsEarned;

	private CharacterProgressionManager() 
	{

	}

	public bool IsInstanceNull
	{
		get { return (m_Instance == null); }
	}

	/// <summary>
	/// Creates the instance on first access without loading anything, so Initialize still has to be
	/// called.
	/// </summary>
	public static CharacterProgressionManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new CharacterProgressionManager();
			}

			return m_Instance;
		}
	}

	public void Initialize()
	{
		SetupCharacterProgressionDictionary();
	}

	/// <summary>
	/// Replaces every character's progress with fresh progress, resets requests and achievements,
	/// saves all characters, then clears the saved payoff flags for the main menu and for each
	/// character's gallery page.
	/// </summary>
	public void Reset()
	{
		// remove progress
		m_CharacterProgressionDictionary.Clear();
		// Re-adds every enum value after Clear so later dictionary lookups find an entry for each
		// character.
		foreach (GameEnums.eCharacter character in System.Enum.GetValues(typeof(GameEnums.eCharacter)))
		{
			m_CharacterProgressionDictionary.Add(character, new CharacterProgression());
		}
		// remove requests
		RequestManager.Instance.Reset();
		// remove achievements
		AchievementManager.Instance.ResetAchievements();
		// save new clean progress
		SaveAllCharacterProgressions();
		// reset done
		m_AreAllRewardsEarned = false;

		//Also, when a character is reset their payoff state needs to be removed so it won't open on main menu or ghoullery
		SaveManager.Instance.Save(PAYOFF_COMPLETED_KEY + PAYOFF_CURRENT_SOURCE2, false);
		foreach(GameEnums.eCharacter character in System.Enum.GetValues(typeof(GameEnums.eCharacter)))
		{
			SaveManager.Instance.Save(PAYOFF_COMPLETED_KEY + PAYOFF_CURRENT_SOURCE + StepActivitiesEnums.EnumToAssetName(character.ToString()), false);
		}
	}

	/// <summary>
	/// Same as the full Reset but for one character; the shared main-menu payoff flag is still
	/// cleared for everyone.
	/// </summary>
	public void Reset(GameEnums.eCharacter character)
	{
		// remove progress
		m_CharacterProgressionDictionary.Remove(character);
		// Remove comes before Add because Dictionary.Add throws on an existing key.
		m_CharacterProgressionDictionary.Add(character, new CharacterProgression());
		string characterName = character.ToString().EnumToAssetName();
		// remove requests
		RequestManager.Instance.ResetItemCategories(characterName, true);
		RequestManager.Instance.ResetActivities(characterName);
		// remove achievements
		AchievementManager.Instance.ResetAchievements(characterName);
		// save new clean progress
		SaveCharacterProgression(character);
		// reset done
		m_AreAllRewardsEarned = false;

		//Also, when a character is reset their payoff state needs to be removed so it won't open on main menu or ghoullery
		SaveManager.Instance.Save(PAYOFF_COMPLETED_KEY + PAYOFF_CURRENT_SOURCE + StepActivitiesEnums.EnumToAssetName(character.ToString()), false);
		SaveManager.Instance.Save(PAYOFF_COMPLETED_KEY + PAYOFF_CURRENT_SOURCE2, false);
	}

	public string FindRewardNameForVenueSelectionScreen(GameEnums.eCharacter character, GameEnums.eLocation location,  int index)
	{
		// Reward list positions run in blocks of three per location: e.g. the location at position
		// 2 with index 1 reads entry 2 * 3 + 1 = 7, and a list shorter than 8 gives an empty
		// string.
		int locationIndex = GameConstants.LOCATION_ORDER.IndexOf(location);

		int numberOfRequests = locationIndex * NUMBER_OF_REWARDS_PER_LOCATION + index;

		if (RequestManager.Instance.GetRewardOrderListForCharacter(character).Count > numberOfRequests)
		{
			return RequestManager.Instance.GetRewardOrderListForCharacter(character)[numberOfRequests];
		}

		return string.Empty;
	}

	public bool ShouldRevealNewMapStampReward(GameEnums.eCharacter character, string rewardName)
	{
		// The reward just earned is the last one counted, e.g. 4 earned means entry 3 of the
		// reward order list; with none earned the answer is false.
		int index = m_CharacterProgressionDictionary[character].NumberOfRewardEarned - 1; //The refward that we just earned
		if (index >= 0)
		{
			return (m_CharacterProgressionDictionary[character].HasMapStampReward && 
				    RequestManager.Instance.GetRewardOrderListForCharacter(character)[index] == rewardName);
		}

		return false;
	}

	public bool DoesCharacterHaveStampReward(GameEnums.eCharacter character)
	{
		return m_CharacterProgressionDictionary[character].HasStampReward;
	}
	
	public GameEnums.eLocation StampPayoffLocationForCharacter(GameEnums.eCharacter character)
	{
		return m_CharacterProgressionDictionary[character].StampRewardLocation;
	}
	
	public bool DoesCharacterHaveMapReward(GameEnums.eCharacter character)
	{
		return m_CharacterProgressionDictionary[character].HasMapReward;
	}
	
	public GameEnums.eLocation MapPayoffLocationForCharacter(GameEnums.eCharacter character)
	{
		return m_CharacterProgressionDictionary[character].MapPayoffLocation;
	}

	public bool DoesCharacterHaveMapGoldReward(GameEnums.eCharacter character)
	{
		return m_CharacterProgressionDictionary[character].HasMapGoldReward;
	}
	
	public GameEnums.eLocation MapGoldPayoffLocationForCharacter(GameEnums.eCharacter character)
	{
		return m_CharacterProgressionDictionary[character].MapGoldPayoffLocation;
	}

	public bool DoesCharacterHaveItemReward(GameEnums.eCharacter character)
	{
		return m_CharacterProgressionDictionary[character].HasItemReward;
	}

	public bool OpenGhoulleryOnMainMenuPayoff(GameEnums.eCharacter character)
	{
		return m_CharacterProgressionDictionary[character].OpenGhoulleryOnMainMenuPayoff;
	}
	
	/// <summary>
	/// Records the item reward and, when the new count is a multiple of three, sets stamp and gold
	/// payoffs for the current location. Example: going from 2 to 3 rewards at index 0 stamps
	/// LOCATION_ORDER[0], then moves to index 1 and marks a map reveal for LOCATION_ORDER[1]. At
	/// the last location the index stays put and no map reveal is set.
	/// </summary>
	public void OnRewardEarned(GameEnums.eCharacter character, Achievement rewardAchievement)
	{	
		m_CharacterProgressionDictionary[character].RewardAchievement = rewardAchievement;
		m_CharacterProgressionDictionary[character].HasItemReward = true;
		m_CharacterProgressionDictionary[character].NumberOfRewardEarned += 1;
		m_CharacterProgressionDictionary[character].HasMapStampReward = true;
		
		if (m_CharacterProgressionDictionary[character].NumberOfRewardEarned % NUMBER_OF_REWARDS_PER_LOCATION == 0)
		{
			m_CharacterProgressionDictionary[character].HasStampReward = true;
			m_CharacterProgressionDictionary[character].StampRewardLocation = GameConstants.LOCATION_ORDER[m_CharacterProgressionDictionary[character].CurrentLocationIndex];
			m_CharacterProgressionDictionary[character].HasMapGoldReward = true;
			m_CharacterProgressionDictionary[character].MapGoldPayoffLocation = GameConstants.LOCATION_ORDER[m_CharacterProgressionDictionary[character].CurrentLocationIndex];

			// Keeps the index inside LOCATION_ORDER, so GetCurrentLocation stays valid after the
			// final location is completed.
			if (m_CharacterProgressionDictionary[character].CurrentLocationIndex < GameConstants.NUMBER_OF_LOCATIONS - 1)
			{
				m_CharacterProgressionDictionary[character].CurrentLocationIndex += 1;
				m_CharacterProgressionDictionary[character].HasMapReward = true;
				m_CharacterProgressionDictionary[character].MapPayoffLocation = GameConstants.LOCATION_ORDER[m_CharacterProgressionDictionary[character].CurrentLocationIndex];
			}
		}
		
		SaveCharacterProgression(character);
	}
	
	/// <summary>
	/// Each payoff-started method clears its one pending flag and saves, so that payoff is not
	/// offered again after a restart.
	/// </summary>
	public void OnMapStampPayoffStarted(GameEnums.eCharacter character)
	{
		m_CharacterProgressionDictionary[character].HasMapStampReward = false;
		
		SaveCharacterProgression(character);
	}

	public void OnStampPayoffStarted(GameEnums.eCharacter character)
	{
		m_CharacterProgressionDictionary[character].HasStampReward = false;
		
		SaveCharacterProgression(character);
	}
	
	public void OnMapPayoffStarted(GameEnums.eCharacter character)
	{
		m_CharacterProgressionDictionary[character].HasMapReward = false;
		
		SaveCharacterProgression(character);
	}

	public void OnMapGoldPayoffStarted(GameEnums.eCharacter character)
	{
		m_CharacterProgressionDictionary[character].HasMapGoldReward = false;
		
		SaveCharacterProgression(character);
	}
	
	public void OnItemPayoffStarted(GameEnums.eCharacter character)
	{
		m_CharacterProgressionDictionary[character].HasItemReward = false;
		m_CharacterProgressionDictionary[character].RewardAchievement = null;
		
		SaveCharacterProgression(character);
	}

	public void ResetAllRewardsEarned()
	{
		m_AreAllRewardsEarned = false;
	}
	
	/// <summary>
	/// Once every character is complete, the true result is cached and returned without rechecking
	/// until a reset clears it; a false result is not cached.
	/// </summary>
	public bool AreAllRewardsEarned()
	{
		if (m_AreAllRewardsEarned)
		{
			return true;
		}

		foreach (GameEnums.eCharacter character in System.Enum.GetValues(typeof(GameEnums.eCharacter)))
		{
			if (!AreAllRewardsEarned(character))
			{
				return false;
			}
		}
		
		m_AreAllRewardsEarned = true;

		return true;
	}

	public bool AreAllRewardsEarned(GameEnums.eCharacter character)
	{
		// Needs an exact count, e.g. with 5 locations only 15 earned rewards count as all earned.
		return (m_CharacterProgressionDictionary[character].NumberOfRewardEarned == (GameConstants.NUMBER_OF_LOCATIONS * NUMBER_OF_REWARDS_PER_LOCATION));
	}

	public Achievement GetRewardAchievement(GameEnums.eCharacter character)
	{
		return m_CharacterProgressionDictionary[character].RewardAchievement;
	}

	public bool IsLocationUnlocked(GameEnums.eCharacter character, GameEnums.eLocation location)
	{
		// A location is unlocked when its position in LOCATION_ORDER is at or below the current
		// index, e.g. index 1 unlocks positions 0 and 1.
		return (GameConstants.LOCATION_ORDER.IndexOf(location) <= m_CharacterProgressionDictionary[character].CurrentLocationIndex); 
	}

	public bool IsLocationCompletedForCharacter(GameEnums.eCharacter character, GameEnums.eLocation location)
	{
		// A location counts as completed once all its rewards are earned, e.g. position 1 needs at
		// least (1 + 1) * 3 = 6 rewards.
		return (m_CharacterProgressionDictionary[character].NumberOfRewardEarned >= ((GameConstants.LOCATION_ORDER.IndexOf(location) + 1) * NUMBER_OF_REWARDS_PER_LOCATION));
	} 

	public GameEnums.eLocation GetCurrentLocation(GameEnums.eCharacter character)
	{
		return GameConstants.LOCATION_ORDER[m_CharacterProgressionDictionary[character].CurrentLocationIndex];
	}

	public int NumberOfRewardsEarnedForCharacter(GameEnums.eCharacter character)
	{
		return m_CharacterProgressionDictionary[character].NumberOfRewardEarned;
	}

	public void SaveAllCharacterProgressions()
	{
		foreach (GameEnums.eCharacter eCharacter in System.Enum.GetValues(typeof(GameEnums.eCharacter)))
		{
			SaveCharacterProgression(eCharacter);
		}
	}

	/// <summary>
	/// This key mapping must match the one in SetupCharacterProgressionDictionary, or a save
	/// written here is not found on the next load; characters not listed use the fallback key.
	/// </summary>
	public void SaveCharacterProgression(GameEnums.eCharacter character)
	{
		string saveKey = "UnknownCharacterSave";
		
		switch (character)
		{
			case GameEnums.eCharacter.FRANKIE_STEIN:
				saveKey = FRANKIE_STEIN_SAVE_KEY;
				break;
			case GameEnums.eCharacter.DRACULAURA:
				saveKey = DRACULAURA_SAVE_KEY;
				break;
			case GameEnums.eCharacter.SPECTRA_VONDERGEIST:
				saveKey = SPECTRA_VONDERGEIST_SAVE_KEY;
				break;
			case GameEnums.eCharacter.LAGOONA_BLUE:
				saveKey = LAGOONA_BLUE_SAVE_KEY;
				break;
			case GameEnums.eCharacter.CLAWDEEN_WOLF:
				saveKey = CLAWDEEN_WOLF_SAVE_KEY;
				break;
		}
		
		SaveManager.Instance.Save(saveKey, m_CharacterProgressionDictionary[character].ToString());
	}
	
	/// <summary>
	/// The result stays in memory only, since CharacterProgression does not serialize it;
	/// forceToFalse skips the gallery and reward checks and clears the flag.
	/// </summary>
	public void EvaluateMainMenuPayoff(GameEnums.eCharacter character, bool forceToFalse)
	{
		bool isPayoffForCharacter = false;

		if (!forceToFalse)
		{
			isPayoffForCharacter = (GalleryItemManager.Instance.IsCharacterPhotoPageEmpty(character) || AreAllRewardsEarned(character));
		}
		
		m_CharacterProgressionDictionary[character].OpenGhoulleryOnMainMenuPayoff = isPayoffForCharacter;
	}

	private void SetupCharacterProgressionDictionary()
	{
		m_CharacterProgressionDictionary = new Dictionary<GameEnums.eCharacter, CharacterProgression>();
		
		foreach (GameEnums.eCharacter character in System.Enum.GetValues(typeof(GameEnums.eCharacter)))
		{
			string saveKey = "UnknownCharacterSave";
			
			switch (character)
			{
				case GameEnums.eCharacter.FRANKIE_STEIN:
					saveKey = FRANKIE_STEIN_SAVE_KEY;
					break;
				case GameEnums.eCharacter.DRACULAURA:
					saveKey = DRACULAURA_SAVE_KEY;
					break;
				case GameEnums.eCharacter.SPECTRA_VONDERGEIST:
					saveKey = SPECTRA_VONDERGEIST_SAVE_KEY;
					break;
				case GameEnums.eCharacter.LAGOONA_BLUE:
					saveKey = LAGOONA_BLUE_SAVE_KEY;
					break;
				case GameEnums.eCharacter.CLAWDEEN_WOLF:
					saveKey = CLAWDEEN_WOLF_SAVE_KEY;
					break;
			}
			
			// An empty or missing save gives fresh progress starting at location index 0;
			// otherwise CharacterProgression parses the string.
			string serializedProgress = SaveManager.Instance.Load(saveKey, string.Empty);
			CharacterProgression loadedProgress = null;

			if (!string.IsNullOrEmpty(serializedProgress))
			{
				loadedProgress = new CharacterProgression(character, serializedProgress);
			}
			else
			{
				loadedProgress = new CharacterProgression();
			}
			
			m_CharacterProgressionDictionary.Add(character, loadedProgress);
		}
	}
}
