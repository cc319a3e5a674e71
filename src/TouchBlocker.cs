using UnityEngine;

/// <summary>
/// Keeps touches from what lies behind it: while its collider is enabled, every touch landing on
/// the collider is taken and goes no further.
/// </summary>
public class TouchBlocker : MonoBehaviour, ITouchable
{
	#region Inspector Members
	[SerializeField]
	protected TouchHandler.Priority m_TouchPriority = TouchHandler.Priority.High;
	#endregion

	#region Members
	protected TouchableComponent m_TouchableComponent;
	#endregion

	#region Mono
	protected void Awake()
	{
		m_TouchableComponent = new TouchableComponent(this);
		m_TouchableComponent.RegisterTouchComponent(m_TouchPriority);
		m_TouchableComponent.getTouchHandler().m_swallowsTouches = true;
	}

	protected void OnDestroy()
	{
		if (m_TouchableComponent != null)
		{
			m_TouchableComponent.UnregisterTouchComponent();
			m_TouchableComponent = null;
		}
	}
	#endregion

	#region ITouchable
	/// <summary>
	/// Only touches on the enabled collider reach here; all of them are kept.
	/// </summary>
	public bool OnTouchBegan(TouchEvent evt)
	{
		return true;
	}

	public void OnTouchMoved(TouchEvent evt)
	{
		// A blocked touch does nothing while it moves.
	}

	public void OnTouchEnded(TouchEvent evt)
	{
		// A blocked touch does nothing when it ends.
	}
	#endregion
}
