using System.Collections.Generic;

/// <summary>
/// An achievement of an achievement type (a character): requirements met while playing its
/// activity flow, and the rewards it gives once completed. Completion is kept through SaveManager.
/// </summary>
public class Achievement
{
    #region Nested Types
    /// <summary>
    /// A reward: the item it unlocks and the Resources path of the icon atlas showing it.
    /// </summary>
    public struct sReward
    {
        public string m_RewardName;
        public string m_IconPath;

        public sReward(string rewardName, string iconPath)
        {
            m_RewardName = rewardName;
            m_IconPath = iconPath;
        }
    }
    #endregion

    #region Constants
    private const string SAVE_KEY_PREFIX = "Achievement_";
    #endregion

    #region Fields
    private readonly string m_Name;
    private readonly string m_AchievementType;
    private readonly List<AchievementRequirement> m_Requirements = new List<AchievementRequirement>();
    private readonly List<sReward> m_Rewards = new List<sReward>();
    private bool m_IsCompleted;
    #endregion

    /// <summary>
    /// Creates the achievement with the completion last saved for it.
    /// </summary>
    public Achievement(string achievementType, string name)
    {
        m_AchievementType = achievementType;
        m_Name = name;
        m_IsCompleted = SaveManager.Instance.Load(SaveKey, false);
    }

    #region Properties
    public string Name
    {
        get { return m_Name; }
    }

    public List<AchievementRequirement> Requirements
    {
        get { return m_Requirements; }
    }

    public List<sReward> Rewards
    {
        get { return m_Rewards; }
    }

    /// <summary>
    /// Whether the achievement is completed; setting it saves it.
    /// </summary>
    public bool IsCompleted
    {
        get { return m_IsCompleted; }
        set
        {
            m_IsCompleted = value;
            SaveManager.Instance.Save(SaveKey, value);
        }
    }

    private string SaveKey
    {
        get { return SAVE_KEY_PREFIX + m_AchievementType + "_" + m_Name; }
    }
    #endregion

    #region Methods
    /// <summary>
    /// True if a requirement of this type asks for this item.
    /// </summary>
    public bool ContainsRequirement(string itemId, string requirementType)
    {
        return FindRequirement(itemId, requirementType) != null;
    }

    /// <summary>
    /// Marks the requirement of this type asking for this item as met or not; unknown ones are ignored.
    /// </summary>
    public void SetRequirementCompleted(string itemId, string requirementType, bool isCompleted)
    {
        AchievementRequirement requirement = FindRequirement(itemId, requirementType);
        if (requirement != null)
        {
            requirement.IsCompleted = isCompleted;
        }
    }

    /// <summary>
    /// True if one of the rewards unlocks this item.
    /// </summary>
    public bool HasReward(string itemId)
    {
        foreach (sReward reward in m_Rewards)
        {
            if (reward.m_RewardName == itemId)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Clears the completion (saved) and the requirements.
    /// </summary>
    public void Reset()
    {
        IsCompleted = false;
        foreach (AchievementRequirement requirement in m_Requirements)
        {
            requirement.IsCompleted = false;
        }
    }

    private AchievementRequirement FindRequirement(string itemId, string requirementType)
    {
        foreach (AchievementRequirement requirement in m_Requirements)
        {
            if (requirement.Type == requirementType && requirement.ItemId == itemId)
            {
                return requirement;
            }
        }

        return null;
    }
    #endregion
}
