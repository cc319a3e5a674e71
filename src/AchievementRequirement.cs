/// <summary>
/// One requirement of an achievement: an item of a requirement type (the achievementRequirementType
/// of the steps where the item can be picked) to be used in the activity.
/// </summary>
public class AchievementRequirement
{
    #region Fields
    private readonly string m_Type;
    private readonly string m_ItemId;
    private bool m_IsCompleted = false;
    #endregion

    public AchievementRequirement(string type, string itemId)
    {
        m_Type = type;
        m_ItemId = itemId;
    }

    #region Properties
    /// <summary>
    /// The requirement type, matched against a step's AchievementRequirementType.
    /// </summary>
    public string Type
    {
        get { return m_Type; }
    }

    /// <summary>
    /// The item that meets the requirement.
    /// </summary>
    public string ItemId
    {
        get { return m_ItemId; }
    }

    /// <summary>
    /// True while the item is in the player's customization.
    /// </summary>
    public bool IsCompleted
    {
        get { return m_IsCompleted; }
        set { m_IsCompleted = value; }
    }
    #endregion
}
