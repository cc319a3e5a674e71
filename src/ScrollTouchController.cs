using UnityEngine;

/// <summary>
/// The touch area of a scrolling list (its collider): it takes the touches that land on it and
/// hands them to its item controller (OnTouchStart, OnTouchMoved, OnTouchEnd), with the touch
/// position in world space and its velocity.
/// </summary>
public class ScrollTouchController : MonoBehaviour, ITouchable
{
	#region Consts
	/// <summary>
	/// A finger still for longer than this before the release gives no velocity.
	/// </summary>
	protected const float STILL_TIME = 0.1f;
	#endregion

	#region Serialized Fields
	/// <summary>
	/// The controller driven by this area; the one among the parents when not set.
	/// </summary>
	[SerializeField]
	protected BaseItemController m_ItemController;

	[SerializeField]
	protected TouchHandler.Priority m_Priority = TouchHandler.Priority.Low;

	[SerializeField]
	protected Camera m_Camera;
	#endregion

	#region Members
	protected TouchableComponent m_TouchableComponent;
	protected ItemContainer.TouchStates m_TouchState = ItemContainer.TouchStates.None;
	protected Vector3 m_StartWorldPosition = Vector3.zero;
	protected Vector3 m_CurrentWorldPosition = Vector3.zero;
	protected Vector3 m_PreviousWorldPosition = Vector3.zero;
	protected Vector3 m_Velocity = Vector3.zero;
	protected float m_LastMoveTime = 0f;
	#endregion

	#region Properties
	public BaseItemController ItemController
	{
		get
		{
			if (m_ItemController == null)
			{
				m_ItemController = GetComponentInParent<BaseItemController>();
			}
			return m_ItemController;
		}
		set { m_ItemController = value; }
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

	public ItemContainer.TouchStates TouchState { get { return m_TouchState; } }
	public Vector3 CurrentWorldPosition { get { return m_CurrentWorldPosition; } }

	/// <summary>
	/// World units per second of the last move of the touch.
	/// </summary>
	public Vector3 Velocity { get { return m_Velocity; } }
	#endregion

	#region Mono Methods
	protected virtual void OnEnable()
	{
		TouchableComponent.RegisterTouchComponent(m_Priority);
	}

	/// <summary>
	/// A touch under way is cancelled first, so the controller sees it end.
	/// </summary>
	protected virtual void OnDisable()
	{
		if (m_TouchableComponent != null)
		{
			if (m_TouchableComponent.getTouchHandler() != null)
			{
				m_TouchableComponent.getTouchHandler().CancelAll();
			}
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

	#region ITouchable
	protected Vector3 ToWorld(TouchEvent evt)
	{
		return TouchableComponent.ScreenToWorld(evt.position);
	}

	public virtual bool OnTouchBegan(TouchEvent evt)
	{
		if (ItemController == null)
		{
			return false;
		}
		m_StartWorldPosition = ToWorld(evt);
		m_CurrentWorldPosition = m_StartWorldPosition;
		m_PreviousWorldPosition = m_StartWorldPosition;
		m_Velocity = Vector3.zero;
		m_LastMoveTime = Time.time;
		m_TouchState = ItemContainer.TouchStates.TouchBegin;

		bool taken = ItemController.OnTouchStart(this);
		if (!taken)
		{
			m_TouchState = ItemContainer.TouchStates.None;
		}
		return taken;
	}

	public virtual void OnTouchMoved(TouchEvent evt)
	{
		m_PreviousWorldPosition = m_CurrentWorldPosition;
		m_CurrentWorldPosition = ToWorld(evt);
		float deltaTime = Mathf.Max(Time.deltaTime, 0.0001f);
		m_Velocity = (m_CurrentWorldPosition - m_PreviousWorldPosition) / deltaTime;
		m_LastMoveTime = Time.time;
		m_TouchState = ItemContainer.TouchStates.TouchMove;

		ItemController.OnTouchMoved(this);
	}

	/// <summary>
	/// Also called for a cancelled touch (TouchCancel).
	/// </summary>
	public virtual void OnTouchEnded(TouchEvent evt)
	{
		m_PreviousWorldPosition = m_CurrentWorldPosition;
		m_CurrentWorldPosition = ToWorld(evt);
		if (Time.time - m_LastMoveTime > STILL_TIME)
		{
			m_Velocity = Vector3.zero;
		}
		bool cancelled = TouchableComponent.m_TouchComponentState == TouchableComponent.TouchableComponentState.TouchCancel;
		m_TouchState = cancelled ? ItemContainer.TouchStates.TouchCancel : ItemContainer.TouchStates.TouchEnd;

		ItemController.OnTouchEnd(this);
	}
	#endregion
}
