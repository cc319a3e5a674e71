/*
 * Holds one character's reward progress: the current location index, the count of rewards earned,
 * pending payoff flags with their locations, and the achievement tied to the latest item reward.
 * ToString writes every field but the main-menu payoff flag as strings into a JSON object, and the
 * saved-string constructor reads them back through LoadValues, so progress round-trips through one
 * save string. Locations are stored by their asset-style names and the achievement by its name,
 * which is looked up again among the character's achievements on load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TelraTia.Extensions;

public class CharacterProgression 
{
	#region Consts
	/// <summary>
	/// Keys of the JSON object written by ToString; renaming one makes existing saves lose that
	/// value, which then falls back to its default on load.
	/// </summary>
	private const string CURRENT_LOCATION_INDEX_KEY = "CurrentLocationIndex";
	private const string NUMBER_OF_REWARDS_EARNED_KEY = "NumberOfRewardsEarned";
	private const string HAS_MAP_STAMP_REWARD = "HasMapStampReward";
	private const string HAS_STAMP_REWARD_KEY = "HasStampReward";
	private const string STAMP_REWARD_LOCATION_KEY = "StampRewardLocation";
	private const string HAS_MAP_REWARD_KEY = "HasMapReward";
	private const string MAP_REWARD_LOCATION_KEY = "MapRewardKey";
	private const string HAS_MAP_GOLD_REWARD_KEY = "MapGoldReward";
	private const string MAP_GOLD_REWARD_LOCATION_KEY = "MapGoldRewardLocation";
	private const string HAS_ITEM_REWARD_KEY = "HasItemReward";
	private const string REWARD_ACHIEVEMENT_KEY = "RewardAchievement";
	#endregion
	
	List<GameEnums.eLocation> m_LocationOrder = new List<GameEnums.eLocation>();
	/// <summary>
	/// Set to 0 for fresh progress and read from the save otherwise; a failed parse leaves it at 0
	/// through TryParse, and a save that is not a JSON object leaves it at -1.
	/// </summary>
	int m_CurrentLocationIndex = -1;


	/// <summary>
	/// Count of rewards earned across all locations; the manager derives location completion from
	/// it in steps of three.
	/// </summary>
	int m_NumberOfRewardEarned;
	bool m_HasMapStampReward;
	bool m_HasStampReward;
	GameEnums.eLocation m_StampRewardLocation;
	bool m_HasMapRevealReward;
	GameEnums.eLocation m_MapRevealPayoffLocation;
	bool m_HasMapGoldReward;
	GameEnums.eLocation m_MapGoldPayoffLocation;
	bool m_HasItemReward;
	Achievement m_RewardAchievement;
	/// <summary>
	/// Not written by ToString or read by LoadValues, so it lives only in memory and is false after
	/// every load.
	/// </summary>
	bool m_OpenGhoulleryOnMainMenuPayoff;

	/// <summary>
	/// Fresh progress for a character with no save; the location fields keep the enum's default
	/// value.
	/// </summary>
	public CharacterProgression()
	{
		//It is not loaded from save file. Always start from 0.
		m_CurrentLocationIndex =0;
		m_NumberOfRewardEarned = 0;
		m_HasMapStampReward = false;
		m_HasStampReward = false;
		m_HasMapRevealReward = false;
		m_HasItemReward = false;
		m_RewardAchievement = null;
	}

	/// <summary>
	/// Restores progress from a string written by ToString; the character selects which achievement
	/// set the saved reward achievement name is searched in.
	/// </summary>
	public CharacterProgression(GameEnums.eCharacter character, string savedString)
	{
		LoadValues(character, savedString);
	}

	public List<GameEnums.eLocation> LocationOrder
	{
		get { return m_LocationOrder; }
	}

	public int CurrentLocationIndex
	{
		get { return m_CurrentLocationIndex; }
		set { m_CurrentLocationIndex = value; }
	}

	public int NumberOfRewardEarned
	{
		get { return m_NumberOfRewardEarned; }
		set { m_NumberOfRewardEarned = value; }
	}

	public bool HasMapStampReward
	{
		get { return m_HasMapStampReward; }
		set { m_HasMapStampReward = value; }
	}

	public bool HasStampReward
	{
		get { return m_HasStampReward; }
		set { m_HasStampReward = value; }
	}

	public GameEnums.eLocation StampRewardLocation
	{
		get { return m_StampRewardLocation; }
		set { m_StampRewardLocation = value; }
	}

	public bool HasMapReward
	{
		get { return m_HasMapRevealReward; }
		set { m_HasMapRevealReward = value; }
	}

	public GameEnums.eLocation MapPayoffLocation
	{
		get { return m_MapRevealPayoffLocation; }
		set { m_MapRevealPayoffLocation = value; }
	}

	public bool HasMapGoldReward
	{
		get { return m_HasMapGoldReward; }
		set { m_HasMapGoldReward = value; }
	}

	public GameEnums.eLocation MapGoldPayoffLocation
	{
		get { return m_MapGoldPayoffLocation; }
		set { m_MapGoldPayoffLocation = value; }
	}

	public bool HasItemReward
	{
		get { return m_HasItemReward; }
		set { m_HasItemReward = value; }
	}

	public Achievement RewardAchievement
	{
		get { return m_RewardAchievement; }
		set { m_RewardAchievement = value; }
	}

	public bool OpenGhoulleryOnMainMenuPayoff
	{
		get { return m_OpenGhoulleryOnMainMenuPayoff; }
		set { m_OpenGhoulleryOnMainMenuPayoff = value; }
	}

	public override string ToString()
	{
		string toAssemble = string.Empty;

		Hashtable values = new Hashtable();

		// Every value is stored as a string, so bools appear as True or False and are read back
		// with bool.TryParse.
		values.Add(CURRENT_LOCATION_INDEX_KEY, m_CurrentLocationIndex.ToString());
		values.Add(NUMBER_OF_REWARDS_EARNED_KEY, m_NumberOfRewardEarned.ToString());
		values.Add(HAS_MAP_STAMP_REWARD, m_HasMapStampReward.ToString());
		values.Add(HAS_STAMP_REWARD_KEY, m_HasStampReward.ToString());
		values.Add(STAMP_REWARD_LOCATION_KEY, m_StampRewardLocation.ToString().EnumToAssetName());
		values.Add(HAS_MAP_REWARD_KEY, m_HasMapRevealReward.ToString());
		values.Add(MAP_REWARD_LOCATION_KEY, m_MapRevealPayoffLocation.ToString().EnumToAssetName());
		values.Add(HAS_MAP_GOLD_REWARD_KEY, m_HasMapGoldReward.ToString());
		values.Add(MAP_GOLD_REWARD_LOCATION_KEY, m_MapGoldPayoffLocation.ToString().EnumToAssetName());
		values.Add(HAS_ITEM_REWARD_KEY, m_HasItemReward.ToString());
		// The key is left out when no achievement is pending, and LoadValues treats a missing key
		// as null.
		if (m_RewardAchievement != null)
		{
			values.Add(REWARD_ACHIEVEMENT_KEY, m_RewardAchievement.Name.ToString());
		}

		// Encodes the table into the single JSON string that the manager saves per character.
		toAssemble = MiniJSON.jsonEncode(values, false, false);

		return toAssemble;
	}

	private void LoadValues(GameEnums.eCharacter character, string serializedValues)
	{
		// A string that does not decode to a JSON object leaves every field at its field default.
		Hashtable values = MiniJSON.jsonDecode(serializedValues) as Hashtable;

		if (values != null)
		{
			if (values.ContainsKey(CURRENT_LOCATION_INDEX_KEY))
			{
				string indexString = values[CURRENT_LOCATION_INDEX_KEY].ToString();
				// A parse failure writes 0 into the field through the out parameter, and a missing
				// key also gives 0, so such a save starts at the first location.
				int.TryParse(indexString, out m_CurrentLocationIndex);
			}
			else
			{
				m_CurrentLocationIndex = 0;
			}

			if (values.ContainsKey(NUMBER_OF_REWARDS_EARNED_KEY))
			{
				string numberString = values[NUMBER_OF_REWARDS_EARNED_KEY].ToString();
				int.TryParse(numberString, out m_NumberOfRewardEarned);
			}
			else
			{
				m_NumberOfRewardEarned = 0;
			}

			if (values.ContainsKey(HAS_MAP_STAMP_REWARD))
			{
				string hasStampRewardString = values[HAS_MAP_STAMP_REWARD].ToString();
				bool.TryParse(hasStampRewardString, out m_HasMapStampReward);
			}
			else
			{
				m_HasStampReward = false;
			}

			if (values.ContainsKey(HAS_STAMP_REWARD_KEY))
			{
				string hasStampRewardString = values[HAS_STAMP_REWARD_KEY].ToString();
				bool.TryParse(hasStampRewardString, out m_HasStampReward);
			}
			else
			{
				m_HasStampReward = false;
			}

			if (values.ContainsKey(STAMP_REWARD_LOCATION_KEY))
			{
				string stampRewardLocationString = values[STAMP_REWARD_LOCATION_KEY].ToString();
				// Turns the asset-style name back into an enum name before Enum.Parse, which
				// throws if the result matches no eLocation member; when the key is absent the
				// field keeps its default.
				m_StampRewardLocation = (GameEnums.eLocation)Enum.Parse(typeof(GameEnums.eLocation), stampRewardLocationString.AssetNameToEnum());
			}

			if (values.ContainsKey(HAS_MAP_REWARD_KEY))
			{
				string hasMapRewardString = values[HAS_MAP_REWARD_KEY].ToString();
				bool.TryParse(hasMapRewardString, out m_HasMapRevealReward);
			}
			else
			{
				m_HasMapRevealReward = false;
			}

			if (values.ContainsKey(MAP_REWARD_LOCATION_KEY))
			{
				string mapRewardLocationString = values[MAP_REWARD_LOCATION_KEY].ToString();
				m_MapRevealPayoffLocation = (GameEnums.eLocation)Enum.Parse(typeof(GameEnums.eLocation), mapRewardLocationString.AssetNameToEnum());
			}

			if (values.ContainsKey(HAS_MAP_GOLD_REWARD_KEY))
			{
				string hasMapGoldRewardString = values[HAS_MAP_GOLD_REWARD_KEY].ToString();
				bool.TryParse(hasMapGoldRewardString, out m_HasMapGoldReward);
			}
			else
			{
				m_HasMapGoldReward = false;
			}

			if (values.ContainsKey(MAP_GOLD_REWARD_LOCATION_KEY))
			{
				string mapGoldRewardLocationString = values[MAP_GOLD_REWARD_LOCATION_KEY].ToString();
				m_MapGoldPayoffLocation = (GameEnums.eLocation)Enum.Parse(typeof(GameEnums.eLocation), mapGoldRewardLocationString.AssetNameToEnum());
			}

			if (values.ContainsKey(HAS_ITEM_REWARD_KEY))
			{
				string hasItemRewardString = values[HAS_ITEM_REWARD_KEY].ToString();
				bool.TryParse(hasItemRewardString, out m_HasItemReward);
			}
			else
			{
				m_HasItemReward = false;
			}

			if (values.ContainsKey(REWARD_ACHIEVEMENT_KEY))
			{
				string rewardAchievementString = values[REWARD_ACHIEVEMENT_KEY].ToString();
				Achievement itemAchievement = null;
				
				// Scans all of this character's achievements by name; if several match, the last
				// one enumerated wins, and no match leaves the reward achievement null.
				foreach(KeyValuePair<string,Achievement> achievement in AchievementManager.Instance.GetAchievements(character.ToString().EnumToAssetName()))
				{
					if (achievement.Value.Name == rewardAchievementString)
					{
						itemAchievement = achievement.Value;
					}
				}

				m_RewardAchievement = itemAchievement;
			}
			else
			{
				m_RewardAchievement = null;
			}
		}
	}
}
