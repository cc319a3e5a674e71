using UnityEngine;

public class GameRewardItem : MonoBehaviour 
{
	/// <summary>
	/// Subclasses call this once a reward finishes after a click.
	/// </summary>
	public delegate void OnRewardReady();

	[SerializeField]
	protected string m_ItemID = string.Empty;

	/// <summary>
	/// Gets or sets the item identifier of the GameRewardItem.
	/// </summary>
	/// <value>The item identifier of the GameRewardItem.</value>
	public string ItemID
	{
		get
		{
			return m_ItemID;
		}
		set
		{
			// OnItemIDChanged fires only on a real change, so setting the same id does nothing.
			if(value != m_ItemID)
			{
				m_ItemID = value;

				OnItemIDChanged();
			}
		}
	}

	/// <summary>
	/// Called when the item is clicked.
	/// </summary>
	public virtual void OnItemClicked(OnRewardReady rewardReadyDelegate = null)
	{
	}

	/// <summary>
	/// Called when the item is unclicked.
	/// </summary>
	public virtual void OnItemUnclicked()
	{
	}

	/// <summary>
	/// Sets the color of the GameRewardItem.
	/// </summary>
	/// <param name="color">Color.</param>
	public virtual void SetColor(Color color)
	{
	}

	/// <summary>
	/// Raises the item ID changed event.
	/// </summary>
	protected virtual void OnItemIDChanged()
	{
	}
}
