/// <summary>
/// One challenge tier of an activity, read from the challenges XML: how many items its requests
/// ask for, how many of them are locked ones, and the reward it leads to. Whether the tier is
/// complete is saved under the activity's name and the tier's level, so it survives a restart.
/// </summary>
public class RequestChallenge
{
	#region Constants
	private const string COMPLETED_SAVE_KEY_FORMAT = "{0}_Challenge{1}_Completed";
	#endregion

	#region Fields
	private readonly string m_ActivityName;
	private readonly int m_Level;
	private readonly int m_ItemCount;
	private readonly int m_LockedItemCount;
	private readonly string m_Reward;
	private bool m_IsComplete;
	#endregion

	#region Constructors
	/// <summary>
	/// The completed state is read back from the save; a tier never completed starts incomplete.
	/// </summary>
	public RequestChallenge(string activityName, int level, int itemCount, int lockedItemCount, string reward)
	{
		m_ActivityName = activityName;
		m_Level = level;
		m_ItemCount = itemCount;
		m_LockedItemCount = lockedItemCount;
		m_Reward = reward;
		m_IsComplete = SaveManager.Instance.Load(SaveKey, false);
	}
	#endregion

	#region Properties
	public int Level
	{
		get { return m_Level; }
	}

	public int ItemCount
	{
		get { return m_ItemCount; }
	}

	public int LockedItemCount
	{
		get { return m_LockedItemCount; }
	}

	public string Reward
	{
		get { return m_Reward; }
	}

	/// <summary>
	/// Setting it saves the new state at once.
	/// </summary>
	public bool IsComplete
	{
		get { return m_IsComplete; }
		set
		{
			m_IsComplete = value;
			SaveManager.Instance.Save(SaveKey, m_IsComplete);
		}
	}

	private string SaveKey
	{
		get { return string.Format(COMPLETED_SAVE_KEY_FORMAT, m_ActivityName, m_Level); }
	}
	#endregion
}
