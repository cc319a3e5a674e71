using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// Holds the achievements of every achievement type (one type per character, keyed by the
/// character's asset name), read from Resources/XML/Achievements, in the order of the file.
/// Completion is kept through SaveManager by each Achievement.
/// </summary>
public class AchievementManager : MonoBehaviour
{
    #region Constants
    /// <summary>
    /// The achievements data file, under Resources.
    /// </summary>
    public const string ACHIEVEMENTS_PATH = "XML/Achievements";
    #endregion

    #region Fields
    private static AchievementManager m_Instance;

    /// <summary>
    /// Achievement type to (achievement name to achievement).
    /// </summary>
    private readonly Dictionary<string, Dictionary<string, Achievement>> m_Achievements = new Dictionary<string, Dictionary<string, Achievement>>();
    #endregion

    #region Properties
    public static bool IsInstanceNull
    {
        get { return m_Instance == null; }
    }

    public static AchievementManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                Init();
            }

            return m_Instance;
        }
    }

    /// <summary>
    /// Achievement type to (achievement name to achievement), in file order.
    /// </summary>
    public Dictionary<string, Dictionary<string, Achievement>> Achievements
    {
        get { return m_Achievements; }
    }
    #endregion

    #region Unity Calls
    protected void Awake()
    {
        if (IsInstanceNull)
        {
            m_Instance = this;
            LoadAchievements(ACHIEVEMENTS_PATH);
        }
        else
        {
            Debug.Log("There is already an instance of AchievementManager in your scene, you might want to clean it up!");

            GameObject.Destroy(gameObject);
        }
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Creates the manager if there is none yet.
    /// </summary>
    public static void Init()
    {
        if (m_Instance == null)
        {
            // Adding the component runs Awake, which assigns m_Instance and loads the data.
            new GameObject("AchievementManager", typeof(AchievementManager));
        }
    }

    /// <summary>
    /// The achievements of a type, or an empty set for an unknown type.
    /// </summary>
    public Dictionary<string, Achievement> GetAchievements(string achievementType)
    {
        Dictionary<string, Achievement> achievements;
        if (achievementType != null && m_Achievements.TryGetValue(achievementType, out achievements))
        {
            return achievements;
        }

        return new Dictionary<string, Achievement>();
    }

    /// <summary>
    /// The first achievement of the type, in file order, that is not completed; null when all are
    /// or the type is unknown.
    /// </summary>
    public Achievement FindNextIncompleteAchievement(string achievementType)
    {
        foreach (Achievement achievement in GetAchievements(achievementType).Values)
        {
            if (!achievement.IsCompleted)
            {
                return achievement;
            }
        }

        return null;
    }

    /// <summary>
    /// True if some achievement rewards this item.
    /// </summary>
    public bool IsReward(string itemId)
    {
        foreach (Dictionary<string, Achievement> achievements in m_Achievements.Values)
        {
            foreach (Achievement achievement in achievements.Values)
            {
                if (achievement.HasReward(itemId))
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// True if a completed achievement rewards this item.
    /// </summary>
    public bool IsRewardEarned(string itemId)
    {
        foreach (Dictionary<string, Achievement> achievements in m_Achievements.Values)
        {
            foreach (Achievement achievement in achievements.Values)
            {
                if (achievement.IsCompleted && achievement.HasReward(itemId))
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// True if an achievement of this name rewards this item.
    /// </summary>
    public bool IsRewardOfAchievement(string itemId, string achievementName)
    {
        foreach (Dictionary<string, Achievement> achievements in m_Achievements.Values)
        {
            Achievement achievement;
            if (achievements.TryGetValue(achievementName, out achievement) && achievement.HasReward(itemId))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Clears the completion of every achievement, saved.
    /// </summary>
    public void ResetAchievements()
    {
        foreach (string achievementType in m_Achievements.Keys)
        {
            ResetAchievements(achievementType);
        }
    }

    /// <summary>
    /// Clears the completion of the achievements of one type, saved.
    /// </summary>
    public void ResetAchievements(string achievementType)
    {
        foreach (Achievement achievement in GetAchievements(achievementType).Values)
        {
            achievement.Reset();
        }
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Reads &lt;Achievements&gt; &lt;AchievementType name&gt; &lt;Achievement name&gt;
    /// &lt;Requirement type item/&gt; &lt;Reward name iconPath/&gt;.
    /// </summary>
    private void LoadAchievements(string path)
    {
        TextAsset text = Resources.Load(path) as TextAsset;
        if (text == null)
        {
            Debug.LogError("AchievementManager: the achievements file " + path + " doesn't exist");
            return;
        }

        XmlDocument document = new XmlDocument();
        document.LoadXml(text.text);

        foreach (XmlElement typeElement in ChildElements(document.DocumentElement, "AchievementType"))
        {
            string achievementType = typeElement.GetAttribute("name");
            Dictionary<string, Achievement> achievements = new Dictionary<string, Achievement>();

            foreach (XmlElement achievementElement in ChildElements(typeElement, "Achievement"))
            {
                Achievement achievement = new Achievement(achievementType, achievementElement.GetAttribute("name"));

                foreach (XmlElement requirementElement in ChildElements(achievementElement, "Requirement"))
                {
                    achievement.Requirements.Add(new AchievementRequirement(requirementElement.GetAttribute("type"), requirementElement.GetAttribute("item")));
                }

                foreach (XmlElement rewardElement in ChildElements(achievementElement, "Reward"))
                {
                    achievement.Rewards.Add(new Achievement.sReward(rewardElement.GetAttribute("name"), rewardElement.GetAttribute("iconPath")));
                }

                achievements.Add(achievement.Name, achievement);
            }

            m_Achievements.Add(achievementType, achievements);
        }
    }

    private static List<XmlElement> ChildElements(XmlElement parent, string tag)
    {
        List<XmlElement> elements = new List<XmlElement>();
        foreach (XmlNode child in parent.ChildNodes)
        {
            XmlElement element = child as XmlElement;
            if (element != null && element.Name == tag)
            {
                elements.Add(element);
            }
        }

        return elements;
    }
    #endregion
}
