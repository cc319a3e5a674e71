using UnityEngine;
using System.Collections.Generic;
using System.Security;
using System;
using Mono.Xml;
using TelraTia.Extensions;

/// Base class for gameflows
///.Handles parsing the attributes inside each game flows, such as "moreAppsEnabled"
public class GameFlow
{
    #region Constants
    protected const string ACHIEVEMENT_TYPE_ATTRIBUTE = "achievementType";
    protected const string MORE_APPS_ENABLED_ATTRIBUTE = "moreAppsEnabled";
    protected const string STEPS_TAG = "Steps";
    protected const string PERSISTENT_OBJECTS_TAG = "PersistentObjects";
    protected const string PERSISTENT_OBJECT_TAG = "PersistentObject";
    protected const string NAME_ATTRIBUTE = "name";
    protected const string PREFAB_PATH_ATTRIBUTE = "prefabPath";
    private const string REQUEST_KEY = "Generic";
    #endregion

    #region Member Variables
    /// The name of the GameFlow
    protected string m_GameFlowName = string.Empty;

    /// The steps contained by the gameflow
    protected List<Step> m_Steps = new List<Step>();

    /// Contains the list of the objects that need to persist
    /// Across all the loaded steps in this gameflow
    protected Dictionary<string, GameFlowStepItemData> m_PersistentObjects = new Dictionary<string, GameFlowStepItemData>();

    /// Used for AchievementManager.FindNextIncompleteAchievement,
    /// default to "Generic"
    protected string m_AchievementType = REQUEST_KEY;

    /// Holds the current achievement retrieved from FindNextIncompleteAchievement
    protected Achievement m_CurrentAchievement;

    /// Contains the customization parameters between steps for this gameflow
    protected Dictionary<string, object> m_FlowCustomizations = new Dictionary<string, object>();

    /// The loaded attributes
    protected bool m_IsMoreAppsEnabled = true;
    #endregion

    #region Gameflow Customizations
    /// The character chosen fot this step
    private GameEnums.eCharacter m_Character;

    /// The location chosen for this step
    private GameEnums.eLocation m_Location;

    /// The request that was requested for this season
    private Request m_CurrentRequest;

    /// The reward items for this season
    private List<string> m_RewardItems = new List<string>();

    /// The reminders for the locked items for this season
    private List<GameFlowReminder> m_Reminders = new List<GameFlowReminder>();

    private bool m_JudgeCompletedTelemetryCalled = false;

    private bool m_IsInFreePlayMode = false;
    #endregion

    #region Constructor / Destructor
    /// Parses the game flow, generates all the steps.
    public GameFlow(string gameFlowName, string path,
                    Dictionary<string, object> flowParameters = null)
    {
        m_GameFlowName = gameFlowName;
        // Without parameters the flow keeps its own empty dictionary.
        if (flowParameters != null)
        {
            m_FlowCustomizations = flowParameters;
        }
        LoadGameFlow(path);
    }
    #endregion

    #region Properties
    /// The name of the current GameFlow
    public string GameFlowName
    {
        get { return m_GameFlowName; }
    }

    /// The number of steps in the gameflow
    public int NbSteps
    {
        get { return m_Steps.Count; }
    }

    /// The list of persitent names/object data
    public Dictionary<string, GameFlowStepItemData> PersistentObjects
    {
        get { return m_PersistentObjects; }
    }

    /// The current incomplete achievement. 
    public Achievement CurrentAchievement
    {
        // A null achievement triggers a fresh search on each read. Without "CharacterType", that
        // search can still return null.
        get { return (m_CurrentAchievement == null) ? FindNextAchievement() : m_CurrentAchievement; }
    }

    /// The parameters passed in during construction
    public Dictionary<string, object> FlowCustomizations
    {
        get { return m_FlowCustomizations; }
    }

    /// Determines if "More Apps" button should appear or not
    /// for this gameflow
    public bool MoreAppsEnabled
    {
        get { return m_IsMoreAppsEnabled; }
    }

    /// All the steps defined in this game flow
    public List<Step> Steps
    {
        get { return m_Steps; }
    }

    /// Helper to get a particular step by index
    public Step GetStep(int index)
    {
        // Out-of-range indexes, negative ones included, give null instead of throwing.
        if (index > -1 && index < m_Steps.Count)
            return m_Steps[index];

        return null;
    }

    /// Helper to check if a Gameflow step/entry has specified its step requirements
    /// in the specified achievement. If the step requirement
    /// matches the specified step's @AchievementRequirementType, we 
    /// check if an entry with the appropriate achievement requirement
    /// has been created
    public bool IsStepContainingRequirement(Step step)
    {
        // Refreshes m_CurrentAchievement before matching. Without "CharacterType" in the
        // customizations, the value from the last search is kept.
        FindNextAchievement();

        // Check if this gameflow is in our achievement, otherwise,
        // avoid the step entirely
        if (m_CurrentAchievement != null)
        {
            foreach (AchievementRequirement requirement in m_CurrentAchievement.Requirements)
            {
                if (requirement.Type == step.AchievementRequirementType)
                    return true;
            }
        }

        return false;
    }


    /// Called to find the next ID wishing to be acquired
    protected Achievement FindNextAchievement()
    {
        if (m_FlowCustomizations != null && m_FlowCustomizations.ContainsKey("CharacterType"))
        {
            // Replaces any achievementType read from the <Steps> tag with the character's asset
            // name.
            m_AchievementType = StepActivitiesEnums.EnumToAssetName(m_FlowCustomizations["CharacterType"].ToString());
            m_CurrentAchievement = AchievementManager.Instance.FindNextIncompleteAchievement(m_AchievementType);
        }

        return m_CurrentAchievement;
    }
    #endregion

    #region Constructor Helpers
    protected virtual void LoadGameFlow(string path)
    {
        TextAsset text = Resources.Load(path) as TextAsset;
        // A missing asset logs and returns early, which skips step loading and OnGameFlowLoaded.
        // The flow is left with no steps, no request and no reminders.
        if (text == null)
        {
            Debug.LogError(" The path to activity named " + path + " doesn't exist ");
            return;
        }

        SecurityParser xmlBuilder = new SecurityParser();
        xmlBuilder.LoadXml(text.text);

        SecurityElement root = xmlBuilder.ToXml();

        // Load the <GameFlow> attributes
        LoadFlowAttributes(root);

        // Load the <Step> data from the <Steps> list
        LoadSteps(root);

        // Runs last because it needs the parsed data. m_AchievementType may already hold the
        // <Steps> value at this point.
        OnGameFlowLoaded(root);
    }

    // Loads the attributes of the <GameFlow> tag
    protected virtual void LoadFlowAttributes(SecurityElement root)
    {
        if (root != null &&
            root.Attributes != null &&
            root.Attributes.ContainsKey(MORE_APPS_ENABLED_ATTRIBUTE))
        {
            // bool.Parse accepts only "true" or "false" (any case, surrounding spaces allowed) and
            // throws on other text. Without the attribute, the button stays enabled.
            m_IsMoreAppsEnabled = bool.Parse(root.Attribute(MORE_APPS_ENABLED_ATTRIBUTE));
        }
    }

    /// <summary>
    /// Finalizer. Clearing here only drops references when the flow is collected.
    /// </summary>
    ~GameFlow()
    {
        if (m_Steps != null)
        {
            m_Steps.Clear();
            m_Steps = null;
        }
    }

    // Loads the <Step> data from the <Steps> list
    void LoadSteps(SecurityElement root)
    {
        SecurityElement stepsList = root.SearchForChildByTag(STEPS_TAG);
        if (stepsList != null)
        {
            // The <Steps> achievementType only holds until a character search overwrites it.
            if (stepsList.Attributes != null && stepsList.Attributes.ContainsKey(ACHIEVEMENT_TYPE_ATTRIBUTE))
            {
                m_AchievementType = stepsList.Attribute(ACHIEVEMENT_TYPE_ATTRIBUTE);
            }

            // Steps keep document order, so the index passed to GetStep matches the XML position.
            // An empty <Steps> list has no children and leaves the flow without steps.
            if (stepsList.Children != null)
            {
                foreach (SecurityElement stepData in stepsList.Children)
                {
                    Step newStep = StepBuilder.BuildStep(stepData);
                    m_Steps.Add(newStep);
                }
            }

            // Persistent objects are read only when a <Steps> list exists.
            LoadPersistentObjectsData(root);
        }
    }

    private void LoadPersistentObjectsData(SecurityElement root)
    {
        SecurityElement persistentObjectsElem = root.SearchForChildByTag(PERSISTENT_OBJECTS_TAG);
        if (persistentObjectsElem != null)
        {
            var persistentObjectElements = persistentObjectsElem.GetElementsByTagName(PERSISTENT_OBJECT_TAG);
            if (persistentObjectElements != null)
            {
                foreach (SecurityElement persistentObjectElem in persistentObjectElements)
                {
                    string name = string.Empty;
                    string path = string.Empty;
                    // A missing attribute falls back to an empty string.
                    if (persistentObjectElem.Attributes.ContainsKey(NAME_ATTRIBUTE))
                        name = persistentObjectElem.Attribute(NAME_ATTRIBUTE);

                    if (persistentObjectElem.Attributes.ContainsKey(PREFAB_PATH_ATTRIBUTE))
                        path = persistentObjectElem.Attribute(PREFAB_PATH_ATTRIBUTE);

                    // Names are keys, so a repeated name, or two unnamed entries, makes Add throw
                    // and stops loading.
                    m_PersistentObjects.Add(name, new GameFlowStepItemData(name, path));
                }
            }
        }
    }
    #endregion

    #region Gameflow Customizations
    public GameEnums.eCharacter Character
    {
        get
        {
            return m_Character;
        }
    }

    public GameEnums.eLocation Location
    {
        get
        {
            return m_Location;
        }
    }

    public Request CurrentRequest
    {
        get
        {
            return m_CurrentRequest;
        }
    }

    public List<GameFlowReminder> Reminders
    {
        get
        {
            return m_Reminders;
        }
    }

    public bool JudgeCompletedTelemetryCalled
    {
        get
        {
            return m_JudgeCompletedTelemetryCalled;
        }
        set
        {
            m_JudgeCompletedTelemetryCalled = value;
        }
    }

    public bool IsInFreePlayMode
    {
        get
        {
            return m_IsInFreePlayMode;
        }
    }

    /// Check if the item is one of the character's default items
    public bool IsItemDefault(string itemId)
    {
        // Any item outside the character's reward order counts as default. This includes every
        // item when the order list is empty.
        return !m_RewardItems.Contains(itemId);
    }

    /// Sets the parameters for this gameflow instance
    /// Sets the character, location, and other parameters
    /// to be used throughout the gameflow
    private void OnGameFlowLoaded(SecurityElement root)
    {
        // Runs after steps are parsed. Without "CharacterType" the character keeps its default
        // value, and the request, achievement and reward order are those of that character.
        if (m_FlowCustomizations.ContainsKey("CharacterType"))
        {
            m_Character = (GameEnums.eCharacter)m_FlowCustomizations["CharacterType"];
        }

        if (m_FlowCustomizations.ContainsKey("SelectedLocation"))
        {
            m_Location = (GameEnums.eLocation)m_FlowCustomizations["SelectedLocation"];
        }

        if (m_FlowCustomizations.ContainsKey("FreePlayMode"))
        {
            m_IsInFreePlayMode = (bool)m_FlowCustomizations["FreePlayMode"];
        }

        // Reset on each load, so telemetry can fire once per flow instance.
        JudgeCompletedTelemetryCalled = false;

        RequestManager.Instance.UpdateLockedItemInfo();
        // The request is built from the character name in asset form under the fixed "Generic"
        // key. The locked-item info is refreshed just before, so the request reflects the current
        // unlocks.
        m_CurrentRequest =
            RequestManager.Instance.GenerateRequest(REQUEST_KEY,
                                                    m_Character.ToString().EnumToAssetName()
                                    );

        m_CurrentAchievement = GetAchievement(m_Character);

        SetRewardItems();

        // Initialize reminders
        for (int i = 0; i < m_CurrentRequest.RequestItems.Count; ++i)
        {
            m_Reminders.Add(new GameFlowReminder());
            m_Reminders[i].Initialize(i);
        }
    }

    /// <summary>
    /// Walks the character's reward order from first to last and returns the first incomplete
    /// achievement whose first reward matches. The earliest priority wins even if a later reward's
    /// achievement appears first in the dictionary. An empty order list returns null without
    /// logging.
    /// </summary>
    private Achievement GetAchievement(GameEnums.eCharacter character)
    {
        List<string> rewardPriority = RequestManager.Instance.GetRewardOrderListForCharacter(character);
        if (rewardPriority.Count > 0)
        {
            m_AchievementType = StepActivitiesEnums.EnumToAssetName(character.ToString());

            for (int i = 0; i < rewardPriority.Count; ++i)
            {
                // The key is the same on every pass, so if it is missing, the warning is logged
                // once per entry in the reward order.
                if (AchievementManager.Instance.Achievements.ContainsKey(m_AchievementType))
                {
                    foreach (KeyValuePair<string, Achievement> lAchievement in AchievementManager.Instance.Achievements[m_AchievementType])
                    {
                        // Only the first reward of each achievement is compared, so every
                        // achievement in this set needs at least one reward.
                        Achievement.sReward firstReward = lAchievement.Value.Rewards[0];

                        if (firstReward.m_RewardName == rewardPriority[i] && !lAchievement.Value.IsCompleted)
                        {
                            return lAchievement.Value;
                        }
                    }
                }
                else
                {
                    Debug.LogWarning("Key \"" + m_AchievementType + "\" not found in AchievementDictionary");
                }

            }

            // Reached when no priority entry matched an incomplete achievement, including when the
            // type key was absent.
            Debug.LogWarning("No incomplete achievements for \"" + m_AchievementType + "\"");
        }

        return null;
    }

    /// Sets the list of items to be rewarded
    private void SetRewardItems()
    {
        // Stores the manager's list reference as returned.
        m_RewardItems = RequestManager.Instance.GetRewardOrderListForCharacter(m_Character);
    }
    #endregion
}

// Encapsulation for gameflow objects
public class GameFlowStepItemData
{
    protected string m_Name;
    protected string m_PrefabPath;

    public GameFlowStepItemData(string name, string prefabPath)
    {
        m_Name = name;
        m_PrefabPath = prefabPath;
    }

    public string Name
    {
        get { return m_Name; }
    }

    public string PrefabPath
    {
        get { return m_PrefabPath; }
    }
}
