using UnityEngine;

/// <summary>
/// A slot of an item controller showing one ScrollDataItem. It takes touches through the
/// TouchableObject of its GameObject and tells its observers (the controller) each change of
/// its touch state: began, moved, ended or cancelled. A touch that moved the container while it
/// was draggable is a drag, and its end a drop; otherwise the end is a tap.
/// </summary>
[RequireComponent(typeof(TouchableObject))]
public class ItemContainer : SubjectObserver, ITouchable
{
	public enum TouchStates
	{
		None,
		TouchBegin,
		TouchMove,
		TouchEnd,
		TouchCancel
	}

	#region Consts
	/// <summary>
	/// World distance the container must move before a touch counts as a drag.
	/// </summary>
	protected const float DRAG_THRESHOLD = 0.01f;
	#endregion

	#region Public Fields
	public string m_ItemId = string.Empty;
	#endregion

	#region Members
	[SerializeField]
	protected Camera m_AssignedCamera;
	protected Vector3 m_CurrentTouchedPosition = Vector3.zero;
	protected TouchStates m_TouchState = TouchStates.None;
	protected TouchableComponent m_TouchableComponent;
	protected BaseItemController m_ScrollController;
	protected ScrollDataItem m_ScrollDataItem;
	protected bool m_IsDragged = false;
	protected Vector3 m_TouchStartContainerPosition = Vector3.zero;
	#endregion

	#region Properties
	/// <summary>
	/// World position of the last touch on this container.
	/// </summary>
	public Vector3 CurrentTouchedPosition { get { return m_CurrentTouchedPosition; } }
	public TouchStates TouchState { get { return m_TouchState; } }

	/// <summary>
	/// True while the touch under way has dragged the container (it follows the finger).
	/// </summary>
	public bool IsDragged { get { return m_IsDragged; } }
	public bool IsTouched { get { return m_TouchState == TouchStates.TouchBegin || m_TouchState == TouchStates.TouchMove; } }

	public BaseItemController ScrollController
	{
		get { return m_ScrollController; }
		set { m_ScrollController = value; }
	}

	public ScrollDataItem ScrollDataItem
	{
		get { return m_ScrollDataItem; }
		set { m_ScrollDataItem = value; }
	}
	#endregion

	#region Mono Methods
	protected override void Start()
	{
		base.Start();

		TouchableObject touchableObject = GetTouchableObject();
		if (m_AssignedCamera != null)
		{
			touchableObject.Camera = m_AssignedCamera;
		}
		m_TouchableComponent = touchableObject.TouchableComponent;
		m_AssignedCamera = touchableObject.Camera;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		m_TouchableComponent = null;
		m_ScrollController = null;
		m_ScrollDataItem = null;
	}
	#endregion

	#region Touch States
	/// <summary>
	/// Forgets the drag of the last touch; the touch state is kept.
	/// </summary>
	public virtual void ResetTouchStates()
	{
		m_IsDragged = false;
	}

	/// <summary>
	/// Ends the touch under way as cancelled (for example when the touch turns into a scroll).
	/// </summary>
	public virtual void CancelTouch()
	{
		if (IsTouched && m_TouchableComponent != null && m_TouchableComponent.getTouchHandler() != null)
		{
			m_TouchableComponent.getTouchHandler().CancelAll();
		}
	}

	/// <summary>
	/// The TouchableObject the container takes its touches from; added when missing.
	/// </summary>
	protected TouchableObject GetTouchableObject()
	{
		TouchableObject touchableObject = GetComponent<TouchableObject>();
		if (touchableObject == null)
		{
			touchableObject = gameObject.AddComponent<TouchableObject>();
		}
		return touchableObject;
	}

	protected Vector3 ToWorld(TouchEvent evt)
	{
		return GetTouchableObject().ScreenToWorld(evt.position);
	}
	#endregion

	#region ITouchable
	public virtual bool OnTouchBegan(TouchEvent evt)
	{
		if (m_TouchableComponent == null)
		{
			m_TouchableComponent = GetTouchableObject().TouchableComponent;
		}
		m_CurrentTouchedPosition = ToWorld(evt);
		m_TouchStartContainerPosition = transform.position;
		m_IsDragged = false;
		m_TouchState = TouchStates.TouchBegin;
		NotifyObservers(m_TouchState);
		return true;
	}

	public virtual void OnTouchMoved(TouchEvent evt)
	{
		m_CurrentTouchedPosition = ToWorld(evt);
		if (!m_IsDragged && Vector3.Distance(transform.position, m_TouchStartContainerPosition) > DRAG_THRESHOLD)
		{
			m_IsDragged = true;
		}
		m_TouchState = TouchStates.TouchMove;
		NotifyObservers(m_TouchState);
	}

	/// <summary>
	/// Also called for a cancelled touch, which ends as TouchCancel.
	/// </summary>
	public virtual void OnTouchEnded(TouchEvent evt)
	{
		m_CurrentTouchedPosition = ToWorld(evt);
		bool cancelled = m_TouchableComponent != null && m_TouchableComponent.m_TouchComponentState == TouchableComponent.TouchableComponentState.TouchCancel;
		m_TouchState = cancelled ? TouchStates.TouchCancel : TouchStates.TouchEnd;
		NotifyObservers(m_TouchState);
		ResetTouchStates();
	}
	#endregion
}
