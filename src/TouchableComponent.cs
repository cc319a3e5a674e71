using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Connects an ITouchable to the TouchManager. A component-based touchable is offered the touches
/// that land on its GameObject's collider, as seen through its camera; a full-screen one is offered
/// every touch. The state of the last touch event is kept in m_TouchComponentState.
/// </summary>
public class TouchableComponent
{
	public enum TouchableComponentState
	{
		TOUCH_BEGAN,
		TOUCH_MOVED,
		TOUCH_ENDED,
		TouchCancel
	}

	#region Public Fields
	/// <summary>
	/// State of the last touch event handed to the touchable.
	/// </summary>
	public TouchableComponentState m_TouchComponentState = TouchableComponentState.TOUCH_ENDED;
	#endregion

	#region Members
	protected ITouchable m_Touchable;
	protected bool m_IsFullScreen;
	protected TouchHandler m_TouchHandler;
	protected Camera m_Camera;
	protected Camera m_HitCamera;
	#endregion

	#region Constructor
	/// <param name="touchable">The object that receives the touches.</param>
	/// <param name="isFullScreen">When true, every touch is offered, wherever it lands; otherwise
	/// only touches over the collider of the touchable's GameObject.</param>
	public TouchableComponent(ITouchable touchable, bool isFullScreen = false)
	{
		m_Touchable = touchable;
		m_IsFullScreen = isFullScreen;
	}
	#endregion

	#region Properties

	/// <summary>
	/// The camera through which touches are tested against the collider. When none is set, the
	/// cameras that render the GameObject's layer are used, else Camera.main.
	/// </summary>
	public Camera Camera
	{
		get { return m_Camera; }
		set { m_Camera = value; }
	}

	/// <summary>
	/// The GameObject of a component-based touchable; null otherwise.
	/// </summary>
	public GameObject TouchableGameObject
	{
		get
		{
			Component component = m_Touchable as Component;
			return (component != null) ? component.gameObject : null;
		}
	}

	/// <summary>
	/// A destroyed, inactive or disabled touchable is not offered touches.
	/// </summary>
	public bool IsAvailable
	{
		get
		{
			if (m_Touchable is Object)
			{
				Object unityObject = (Object)m_Touchable;
				if (unityObject == null)
				{
					return false;
				}
				Behaviour behaviour = m_Touchable as Behaviour;
				if (behaviour != null)
				{
					return behaviour.isActiveAndEnabled;
				}
				Component component = m_Touchable as Component;
				if (component != null)
				{
					return component.gameObject.activeInHierarchy;
				}
			}
			return true;
		}
	}

	/// <summary>
	/// World depth used to offer a touch to the front-most touchable first.
	/// </summary>
	public float Depth
	{
		get
		{
			GameObject go = TouchableGameObject;
			return (go != null) ? go.transform.position.z : 0f;
		}
	}
	#endregion

	#region Registration
	public void RegisterTouchComponent(TouchHandler.Priority priority = TouchHandler.Priority.Medium)
	{
		if (m_TouchHandler != null)
		{
			UnregisterTouchComponent();
		}
		m_TouchHandler = TouchManager.Instance.AddTouchHandler(this, priority);
	}

	public void UnregisterTouchComponent()
	{
		if (m_TouchHandler != null)
		{
			if (!TouchManager.IsInstanceNull)
			{
				TouchManager.Instance.RemoveTouchHandler(m_TouchHandler);
			}
			m_TouchHandler = null;
		}
	}

	public TouchHandler getTouchHandler()
	{
		return m_TouchHandler;
	}
	#endregion

	#region Hit Test
	/// <summary>
	/// The camera the touch is seen through: the one set, else the camera the last touch was found
	/// through, else the first camera rendering the GameObject's layer, else Camera.main.
	/// </summary>
	public Camera GetTouchCamera()
	{
		if (m_Camera != null)
		{
			return m_Camera;
		}
		if (m_HitCamera != null)
		{
			return m_HitCamera;
		}
		List<Camera> cameras = GetCandidateCameras();
		return (cameras.Count > 0) ? cameras[0] : null;
	}

	/// <summary>
	/// The cameras a touch may land on the touchable through: the one set; else those rendering
	/// its layer, the one drawn last (highest depth) first; else Camera.main.
	/// </summary>
	protected List<Camera> GetCandidateCameras()
	{
		List<Camera> cameras = new List<Camera>();
		if (m_Camera != null)
		{
			cameras.Add(m_Camera);
			return cameras;
		}
		GameObject go = TouchableGameObject;
		if (go != null)
		{
			foreach (Camera camera in Camera.allCameras)
			{
				if (camera != null && (camera.cullingMask & (1 << go.layer)) != 0)
				{
					cameras.Add(camera);
				}
			}
			cameras.Sort((a, b) => b.depth.CompareTo(a.depth));
		}
		if (cameras.Count == 0 && Camera.main != null)
		{
			cameras.Add(Camera.main);
		}
		return cameras;
	}

	/// <summary>
	/// The world point under a screen position, on the plane of the touchable's GameObject, as
	/// seen through the touch camera (the screen position itself when there is no camera).
	/// </summary>
	public Vector3 ScreenToWorld(Vector3 screenPosition)
	{
		return ScreenToWorld(GetTouchCamera(), screenPosition);
	}

	protected Vector3 ScreenToWorld(Camera camera, Vector3 screenPosition)
	{
		if (camera == null)
		{
			return screenPosition;
		}
		GameObject go = TouchableGameObject;
		float distance = (go != null) ? go.transform.position.z - camera.transform.position.z : 0f;
		return camera.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, distance));
	}

	/// <summary>
	/// True when a touch at this screen position should be offered: always for a full-screen
	/// touchable, else when, through one of its cameras, it lands inside the enabled collider of
	/// the GameObject (in x and y). That camera is then used for the rest of the touch.
	/// </summary>
	public bool HitTest(Vector3 screenPosition)
	{
		if (m_IsFullScreen)
		{
			return true;
		}
		GameObject go = TouchableGameObject;
		if (go == null)
		{
			return false;
		}
		Collider collider = go.GetComponent<Collider>();
		if (collider == null || !collider.enabled)
		{
			return false;
		}
		Bounds bounds = collider.bounds;
		foreach (Camera camera in GetCandidateCameras())
		{
			Vector3 worldPosition = ScreenToWorld(camera, screenPosition);
			worldPosition.z = bounds.center.z;
			if (bounds.Contains(worldPosition))
			{
				m_HitCamera = camera;
				return true;
			}
		}
		return false;
	}
	#endregion

	#region Touch Dispatch (called by the TouchHandler)
	public bool TouchBegan(TouchEvent evt)
	{
		TouchableComponentState previousState = m_TouchComponentState;
		m_TouchComponentState = TouchableComponentState.TOUCH_BEGAN;
		bool claimed = m_Touchable.OnTouchBegan(evt);
		if (!claimed)
		{
			m_TouchComponentState = previousState;
		}
		return claimed;
	}

	public void TouchMoved(TouchEvent evt)
	{
		m_TouchComponentState = TouchableComponentState.TOUCH_MOVED;
		m_Touchable.OnTouchMoved(evt);
	}

	public void TouchEnded(TouchEvent evt)
	{
		m_TouchComponentState = TouchableComponentState.TOUCH_ENDED;
		m_Touchable.OnTouchEnded(evt);
	}

	/// <summary>
	/// A cancelled touch ends through OnTouchEnded with the state left at TouchCancel.
	/// </summary>
	public void TouchCancelled(TouchEvent evt)
	{
		m_TouchComponentState = TouchableComponentState.TouchCancel;
		m_Touchable.OnTouchEnded(evt);
	}
	#endregion
}
