using UnityEngine;

/// <summary>
/// One frame of a sprite animation clip: the sprite it shows and, when it triggers an event,
/// the event's text and number (read by the animated sprite's event delegate).
/// </summary>
[System.Serializable]
public class BudgeSpriteAnimationFrame
{
	#region Fields
	[SerializeField]
	protected string m_SpriteName;
	[SerializeField]
	protected bool m_TriggerEvent;
	[SerializeField]
	protected string m_EventInfo = string.Empty;
	[SerializeField]
	protected int m_EventInt;
	#endregion

	#region Properties
	public string SpriteName
	{
		get { return m_SpriteName; }
	}

	public bool TriggerEvent
	{
		get { return m_TriggerEvent; }
	}

	public string EventInfo
	{
		get { return m_EventInfo; }
	}

	public int EventInt
	{
		get { return m_EventInt; }
	}
	#endregion
}
