using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A TouchableComponent's registration with the TouchManager: its priority, how it shares touches
/// with the other handlers, and the fingers it holds at the moment.
/// </summary>
public class TouchHandler
{
	/// <summary>
	/// Handlers of a higher priority are offered a new touch first.
	/// </summary>
	public enum Priority
	{
		Low,
		Medium,
		High
	}

	#region Public Fields
	/// <summary>
	/// A handler that swallows keeps a touch it claimed from every handler offered it later.
	/// </summary>
	public bool m_swallowsTouches = false;

	/// <summary>
	/// When false, a new finger is not offered while this handler already holds one.
	/// </summary>
	public bool m_HandleMultipleTouch = false;

	/// <summary>
	/// When true, claiming a touch cancels the touches held by every other handler of the same or
	/// a lower priority.
	/// </summary>
	public bool m_CancelPreviousTouches = false;
	#endregion

	#region Members
	protected TouchableComponent m_TouchableComponent;
	protected Priority m_Priority;
	protected int m_RegistrationOrder;
	protected List<TouchEvent> m_HeldTouches = new List<TouchEvent>();
	#endregion

	#region Constructor
	public TouchHandler(TouchableComponent touchableComponent, Priority priority, int registrationOrder)
	{
		m_TouchableComponent = touchableComponent;
		m_Priority = priority;
		m_RegistrationOrder = registrationOrder;
	}
	#endregion

	#region Properties
	public TouchableComponent TouchableComponent { get { return m_TouchableComponent; } }
	public Priority HandlerPriority { get { return m_Priority; } }
	public int RegistrationOrder { get { return m_RegistrationOrder; } }
	public bool HoldsTouch { get { return m_HeldTouches.Count > 0; } }
	#endregion

	#region Touch Dispatch
	/// <summary>
	/// Offers a new touch; returns true when the touchable claims it.
	/// </summary>
	public bool TouchBegan(TouchEvent evt)
	{
		if (m_TouchableComponent.TouchBegan(evt))
		{
			m_HeldTouches.Add(evt);
			return true;
		}
		return false;
	}

	public void TouchMoved(TouchEvent evt)
	{
		if (m_HeldTouches.Contains(evt))
		{
			m_TouchableComponent.TouchMoved(evt);
		}
	}

	public void TouchEnded(TouchEvent evt)
	{
		if (m_HeldTouches.Remove(evt))
		{
			m_TouchableComponent.TouchEnded(evt);
		}
	}

	public void TouchCancelled(TouchEvent evt)
	{
		if (m_HeldTouches.Remove(evt))
		{
			m_TouchableComponent.TouchCancelled(evt);
		}
	}

	/// <summary>
	/// Cancels every touch this handler holds.
	/// </summary>
	public void CancelAll()
	{
		List<TouchEvent> held = new List<TouchEvent>(m_HeldTouches);
		foreach (TouchEvent evt in held)
		{
			TouchCancelled(evt);
		}
	}
	#endregion
}
