using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One request of an activity: the items the player is asked for, the reward it leads to and
/// whether it was completed. It is saved as a table of string values keyed by its name and can be
/// rebuilt from that table.
/// </summary>
public class Request
{
	#region Constants
	protected const string REQUEST_NAME_KEY = "RequestName";
	protected const string ACTIVITY_NAME_KEY = "ActivityName";
	protected const string REWARD_KEY = "Reward";
	protected const string COMPLETED_KEY = "IsCompleted";
	protected const string REQUEST_ITEMS_KEY = "RequestItems";
	#endregion

	#region Fields
	private string m_RequestName = string.Empty;
	private string m_ActivityName = string.Empty;
	private string m_Reward = string.Empty;
	private bool m_IsCompleted = false;
	private List<RequestItem> m_RequestItems = new List<RequestItem>();
	#endregion

	#region Constructors
	/// <summary>
	/// A new request of an activity, with no items yet.
	/// </summary>
	public Request(string requestName, string activityName, string reward)
	{
		m_RequestName = requestName;
		m_ActivityName = activityName;
		m_Reward = reward;
	}

	/// <summary>
	/// Rebuilds a request from the table RetrieveData wrote. Keys missing from the table leave
	/// their fields at the defaults; a null table gives an empty request.
	/// </summary>
	public Request(Hashtable requestTable)
	{
		BuildInstanceFromTable(requestTable);
	}
	#endregion

	#region Properties
	/// <summary>
	/// The key the request is stored under: the request key and the activity joined by '_'.
	/// </summary>
	public string RequestName
	{
		get { return m_RequestName; }
	}

	public string ActivityName
	{
		get { return m_ActivityName; }
	}

	public bool IsCompleted
	{
		get { return m_IsCompleted; }
		set { m_IsCompleted = value; }
	}

	/// <summary>
	/// The requested items in the order they were added.
	/// </summary>
	public List<RequestItem> RequestItems
	{
		get { return m_RequestItems; }
	}
	#endregion

	#region Public Methods
	public void AddRequestItem(RequestItem requestItem)
	{
		m_RequestItems.Add(requestItem);
	}

	/// <summary>
	/// Clears the completed flag and every item's accomplished flag; the items stay in place.
	/// </summary>
	public void Reset()
	{
		m_IsCompleted = false;
		foreach (RequestItem requestItem in m_RequestItems)
		{
			requestItem.Reset();
		}
	}

	/// <summary>
	/// Adds this request's table to the shared table under its name. Values are strings, as
	/// RequestItem writes its own, and the items go in a nested table keyed by their values.
	/// </summary>
	public void RetrieveData(ref Hashtable requestsTable)
	{
		Hashtable requestTable = new Hashtable();
		requestTable.Add(REQUEST_NAME_KEY, m_RequestName);
		requestTable.Add(ACTIVITY_NAME_KEY, m_ActivityName);
		requestTable.Add(REWARD_KEY, m_Reward);
		requestTable.Add(COMPLETED_KEY, m_IsCompleted.ToString());

		Hashtable itemsTable = new Hashtable();
		foreach (RequestItem requestItem in m_RequestItems)
		{
			requestItem.RetrieveTable(ref itemsTable);
		}
		requestTable.Add(REQUEST_ITEMS_KEY, itemsTable);

		// Hashtable.Add throws if two requests share a name.
		requestsTable.Add(m_RequestName, requestTable);
	}
	#endregion

	#region Private Methods
	private void BuildInstanceFromTable(Hashtable table)
	{
		if (table == null)
		{
			return;
		}

		if (table.ContainsKey(REQUEST_NAME_KEY))
		{
			m_RequestName = (string)table[REQUEST_NAME_KEY];
		}

		if (table.ContainsKey(ACTIVITY_NAME_KEY))
		{
			m_ActivityName = (string)table[ACTIVITY_NAME_KEY];
		}

		if (table.ContainsKey(REWARD_KEY))
		{
			m_Reward = (string)table[REWARD_KEY];
		}

		if (table.ContainsKey(COMPLETED_KEY))
		{
			m_IsCompleted = bool.Parse(table[COMPLETED_KEY] as string);
		}

		Hashtable itemsTable = table[REQUEST_ITEMS_KEY] as Hashtable;
		if (itemsTable != null)
		{
			foreach (DictionaryEntry itemEntry in itemsTable)
			{
				m_RequestItems.Add(new RequestItem(itemEntry.Value as Hashtable));
			}
		}
	}
	#endregion
}
