/// <summary>
/// A reward a request can lead to, read from a reward category of the challenges XML. It is
/// unlocked once an achievement rewarding it is completed, or for the session after
/// TemporaryUnlock.
/// </summary>
public class RequestReward
{
	#region Fields
	private readonly string m_Name;
	private bool m_IsTemporarilyUnlocked = false;
	#endregion

	#region Constructors
	public RequestReward(string name, string category, string categoryPath)
	{
		m_Name = name;
	}
	#endregion

	#region Properties
	/// <summary>
	/// True when the reward was earned (an achievement rewarding it is completed) or temporarily
	/// unlocked.
	/// </summary>
	public bool IsUnlocked
	{
		get { return m_IsTemporarilyUnlocked || AchievementManager.Instance.IsRewardEarned(m_Name); }
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Unlocks the reward until Reset; nothing is saved.
	/// </summary>
	public void TemporaryUnlock()
	{
		m_IsTemporarilyUnlocked = true;
	}

	/// <summary>
	/// Drops a temporary unlock; an earned reward stays unlocked.
	/// </summary>
	public void Reset()
	{
		m_IsTemporarilyUnlocked = false;
	}
	#endregion
}
