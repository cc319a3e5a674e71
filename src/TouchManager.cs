using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads the engine's touches (or the mouse when no finger is down) every frame and hands them to
/// the registered touchables. A new touch is offered to the handlers in order of priority, then
/// front-most first, then first registered; each handler that claims it follows it until it ends
/// or is cancelled. A swallowing handler keeps the touch from the handlers after it.
/// </summary>
public class TouchManager : MonoBehaviour
{
	#region Constants
	/// <summary>
	/// Finger id given to the mouse.
	/// </summary>
	public const int MOUSE_FINGER_ID = -1;
	#endregion

	#region Members
	private static TouchManager m_Instance;

	protected List<TouchHandler> m_TouchHandlers = new List<TouchHandler>();
	protected Dictionary<int, TouchEvent> m_CurrentTouches = new Dictionary<int, TouchEvent>();
	protected bool m_IsHandlingTouches = true;
	protected int m_RegistrationCount = 0;
	#endregion

	#region Singleton
	public static bool IsInstanceNull
	{
		get { return m_Instance == null; }
	}

	public static TouchManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				// Adding the component runs Awake, which assigns m_Instance.
				new GameObject("TouchManager", typeof(TouchManager));
			}
			return m_Instance;
		}
	}
	#endregion

	#region Properties
	/// <summary>
	/// While false, input is ignored. Turning it off cancels the touches in progress.
	/// </summary>
	public bool IsHandlingTouches
	{
		get { return m_IsHandlingTouches; }
		set
		{
			if (m_IsHandlingTouches && !value)
			{
				CancelAllTouches();
			}
			m_IsHandlingTouches = value;
		}
	}
	#endregion

	#region Mono Methods
	protected virtual void Awake()
	{
		if (m_Instance == null)
		{
			m_Instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else if (m_Instance != this)
		{
			Destroy(gameObject);
		}
	}

	protected virtual void OnDestroy()
	{
		if (m_Instance == this)
		{
			m_Instance = null;
		}
	}

	protected virtual void Update()
	{
		if (!m_IsHandlingTouches)
		{
			return;
		}

		if (Input.touchCount > 0)
		{
			for (int i = 0; i < Input.touchCount; i++)
			{
				Touch touch = Input.GetTouch(i);
				Vector3 position = new Vector3(touch.position.x, touch.position.y, 0f);
				switch (touch.phase)
				{
				case TouchPhase.Began:
					BeginTouch(touch.fingerId, position);
					break;
				case TouchPhase.Moved:
					MoveTouch(touch.fingerId, position);
					break;
				case TouchPhase.Ended:
					EndTouch(touch.fingerId, position);
					break;
				case TouchPhase.Canceled:
					CancelTouch(touch.fingerId);
					break;
				}
			}
		}
		else
		{
			Vector3 mousePosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f);
			if (Input.GetMouseButtonDown(0))
			{
				BeginTouch(MOUSE_FINGER_ID, mousePosition);
			}
			else if (Input.GetMouseButton(0))
			{
				MoveTouch(MOUSE_FINGER_ID, mousePosition);
			}

			if (Input.GetMouseButtonUp(0))
			{
				EndTouch(MOUSE_FINGER_ID, mousePosition);
			}
		}
	}
	#endregion

	#region Handlers
	public TouchHandler AddTouchHandler(TouchableComponent touchableComponent, TouchHandler.Priority priority)
	{
		TouchHandler handler = new TouchHandler(touchableComponent, priority, m_RegistrationCount++);
		m_TouchHandlers.Add(handler);
		return handler;
	}

	/// <summary>
	/// The handler stops getting touches; the touches it held end without any further event.
	/// </summary>
	public void RemoveTouchHandler(TouchHandler handler)
	{
		m_TouchHandlers.Remove(handler);
	}

	/// <summary>
	/// Cancels every touch in progress: each holder gets OnTouchEnded with its state at
	/// TouchCancel, and the fingers give no more events until they are lifted.
	/// </summary>
	public void CancelAllTouches()
	{
		List<TouchHandler> handlers = new List<TouchHandler>(m_TouchHandlers);
		foreach (TouchHandler handler in handlers)
		{
			handler.CancelAll();
		}
		m_CurrentTouches.Clear();
	}
	#endregion

	#region Touch Dispatch
	protected virtual void BeginTouch(int fingerId, Vector3 position)
	{
		// A finger that began again without ending first drops its old touch.
		if (m_CurrentTouches.ContainsKey(fingerId))
		{
			CancelTouch(fingerId);
		}

		TouchEvent evt = new TouchEvent(position);
		m_CurrentTouches[fingerId] = evt;

		foreach (TouchHandler handler in GetOrderedHandlers())
		{
			if (!m_TouchHandlers.Contains(handler) || !handler.TouchableComponent.IsAvailable)
			{
				continue;
			}
			if (!handler.m_HandleMultipleTouch && handler.HoldsTouch)
			{
				continue;
			}
			if (!handler.TouchableComponent.HitTest(position))
			{
				continue;
			}
			if (handler.TouchBegan(evt))
			{
				if (handler.m_CancelPreviousTouches)
				{
					CancelTouchesBelow(handler, evt);
				}
				if (handler.m_swallowsTouches)
				{
					break;
				}
			}
		}
	}

	protected virtual void MoveTouch(int fingerId, Vector3 position)
	{
		TouchEvent evt;
		if (!m_CurrentTouches.TryGetValue(fingerId, out evt) || evt.position == position)
		{
			return;
		}
		evt.MoveTo(position);
		foreach (TouchHandler handler in new List<TouchHandler>(m_TouchHandlers))
		{
			if (m_TouchHandlers.Contains(handler))
			{
				handler.TouchMoved(evt);
			}
		}
	}

	protected virtual void EndTouch(int fingerId, Vector3 position)
	{
		TouchEvent evt;
		if (!m_CurrentTouches.TryGetValue(fingerId, out evt))
		{
			return;
		}
		m_CurrentTouches.Remove(fingerId);
		evt.MoveTo(position);
		foreach (TouchHandler handler in new List<TouchHandler>(m_TouchHandlers))
		{
			if (m_TouchHandlers.Contains(handler))
			{
				handler.TouchEnded(evt);
			}
		}
	}

	protected virtual void CancelTouch(int fingerId)
	{
		TouchEvent evt;
		if (!m_CurrentTouches.TryGetValue(fingerId, out evt))
		{
			return;
		}
		m_CurrentTouches.Remove(fingerId);
		foreach (TouchHandler handler in new List<TouchHandler>(m_TouchHandlers))
		{
			handler.TouchCancelled(evt);
		}
	}

	/// <summary>
	/// Cancels the touches held by every other handler of the same or a lower priority.
	/// </summary>
	protected void CancelTouchesBelow(TouchHandler claimer, TouchEvent claimedTouch)
	{
		foreach (TouchHandler handler in new List<TouchHandler>(m_TouchHandlers))
		{
			if (handler != claimer && handler.HandlerPriority <= claimer.HandlerPriority)
			{
				handler.CancelAll();
			}
		}
	}

	/// <summary>
	/// Highest priority first, then the smallest depth (nearest the camera), then first registered.
	/// </summary>
	protected List<TouchHandler> GetOrderedHandlers()
	{
		List<TouchHandler> ordered = new List<TouchHandler>(m_TouchHandlers);
		ordered.Sort((a, b) =>
		{
			int result = b.HandlerPriority.CompareTo(a.HandlerPriority);
			if (result == 0)
			{
				result = a.TouchableComponent.Depth.CompareTo(b.TouchableComponent.Depth);
			}
			if (result == 0)
			{
				result = a.RegistrationOrder.CompareTo(b.RegistrationOrder);
			}
			return result;
		});
		return ordered;
	}
	#endregion
}
