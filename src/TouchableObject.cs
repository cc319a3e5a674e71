using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes a GameObject touchable through its collider: it registers with the TouchManager and
/// hands each touch to the other ITouchable components of the GameObject (an ItemContainer, for
/// example). While IsDraggable, the object follows the finger.
/// </summary>
public class TouchableObject : MonoBehaviour, ITouchable
{
	#region Serialized Fields
	[SerializeField]
	protected bool m_IsDraggable = false;

	[SerializeField]
	protected TouchHandler.Priority m_Priority = TouchHandler.Priority.Medium;

	[SerializeField]
	protected bool m_SwallowsTouches = false;

	/// <summary>
	/// Camera the touches are seen through; when none is set, the one rendering this layer.
	/// </summary>
	[SerializeField]
	protected Camera m_Camera;
	#endregion

	#region Members
	protected TouchableComponent m_TouchableComponent;
	protected List<ITouchable> m_Receivers = new List<ITouchable>();
	protected List<ITouchable> m_ClaimingReceivers = new List<ITouchable>();
	protected Vector3 m_DragOffset = Vector3.zero;
	#endregion

	#region Properties
	public bool IsDraggable
	{
		get { return m_IsDraggable; }
		set { m_IsDraggable = value; }
	}

	public TouchableComponent TouchableComponent
	{
		get
		{
			if (m_TouchableComponent == null)
			{
				m_TouchableComponent = new TouchableComponent(this, false);
				m_TouchableComponent.Camera = m_Camera;
			}
			return m_TouchableComponent;
		}
	}

	public Camera Camera
	{
		get { return TouchableComponent.GetTouchCamera(); }
		set
		{
			m_Camera = value;
			TouchableComponent.Camera = value;
		}
	}
	#endregion

	#region Mono Methods
	protected virtual void OnEnable()
	{
		TouchableComponent.RegisterTouchComponent(m_Priority);
		TouchableComponent.getTouchHandler().m_swallowsTouches = m_SwallowsTouches;
	}

	protected virtual void OnDisable()
	{
		if (m_TouchableComponent != null)
		{
			m_TouchableComponent.UnregisterTouchComponent();
		}
	}

	protected virtual void OnDestroy()
	{
		if (m_TouchableComponent != null)
		{
			m_TouchableComponent.UnregisterTouchComponent();
		}
	}
	#endregion

	#region Touch Helpers
	/// <summary>
	/// The touch position in world space, as seen through the touch camera.
	/// </summary>
	public Vector3 ScreenToWorld(Vector3 screenPosition)
	{
		return TouchableComponent.ScreenToWorld(screenPosition);
	}

	/// <summary>
	/// The other ITouchable components of this GameObject, in component order.
	/// </summary>
	protected List<ITouchable> GetReceivers()
	{
		m_Receivers.Clear();
		foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
		{
			if (behaviour != this && behaviour is ITouchable && behaviour.enabled)
			{
				m_Receivers.Add((ITouchable)behaviour);
			}
		}
		return m_Receivers;
	}
	#endregion

	#region ITouchable
	/// <summary>
	/// The touch is claimed when a receiver claims it (or, with no receiver, when the object is
	/// draggable). Receivers run first, so they may set IsDraggable for this touch.
	/// </summary>
	public virtual bool OnTouchBegan(TouchEvent evt)
	{
		List<ITouchable> receivers = GetReceivers();
		bool claimed = (receivers.Count == 0) && m_IsDraggable;
		m_ClaimingReceivers.Clear();
		foreach (ITouchable receiver in receivers.ToArray())
		{
			if (receiver.OnTouchBegan(evt))
			{
				m_ClaimingReceivers.Add(receiver);
				claimed = true;
			}
		}

		if (claimed)
		{
			Vector3 touchWorld = ScreenToWorld(evt.position);
			m_DragOffset = transform.position - touchWorld;
		}
		return claimed;
	}

	public virtual void OnTouchMoved(TouchEvent evt)
	{
		if (m_IsDraggable)
		{
			Vector3 touchWorld = ScreenToWorld(evt.position);
			// Keeps its depth and the offset at which it was picked up.
			transform.position = new Vector3(touchWorld.x + m_DragOffset.x, touchWorld.y + m_DragOffset.y, transform.position.z);
		}

		// Only the receivers that claimed the touch follow it.
		foreach (ITouchable receiver in m_ClaimingReceivers.ToArray())
		{
			receiver.OnTouchMoved(evt);
		}
	}

	public virtual void OnTouchEnded(TouchEvent evt)
	{
		ITouchable[] claimingReceivers = m_ClaimingReceivers.ToArray();
		m_ClaimingReceivers.Clear();
		foreach (ITouchable receiver in claimingReceivers)
		{
			receiver.OnTouchEnded(evt);
		}
	}
	#endregion
}
