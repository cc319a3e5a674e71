/*
 * Holds one item's name, lock flag and earned flag; UpdateLockedStatus recomputes the lock from
 * LockableItem and AchievementManager.
 */
using System.Security;

public class RequestItemData
{
	protected bool m_IsItemLocked = false;
	protected string m_ItemName = string.Empty;
	protected bool m_IsEarned = true;
	
	public RequestItemData(string itemName, bool isLocked, bool isEarned = true)
	{
		m_ItemName = itemName;
		m_IsItemLocked = isLocked;
		m_IsEarned = isEarned;
	}

	public string ItemName
	{
		get{ return(m_ItemName); }
	}

	public bool IsItemLocked
	{
		get{ return(m_IsItemLocked); }
	}

	public bool IsItemEarned
	{
		get{ return(m_IsEarned); }
		set{ m_IsEarned = value; }
	}

	public void UpdateLockedStatus()
	{
		m_IsItemLocked = !LockableItem.IsItemUnlocked(m_ItemName);
		IsItemUnavailable(m_ItemName, ref m_IsItemLocked);
	}
	
	private void IsItemUnavailable(string itemName, ref bool isItemLocked)
	{
		// Can only set the flag, never clear it: an achievement reward not yet earned counts as
		// locked even when LockableItem reports it unlocked.
		isItemLocked = isItemLocked || (AchievementManager.Instance.IsReward(itemName) && !AchievementManager.Instance.IsRewardEarned(itemName));
	}
}
