using UnityEngine;

/// <summary>
/// A scrolling list: containers laid out along one axis between two clipping points, recycled as
/// the list moves (see OneSlideScrollBehaviour), so a few containers show any number of items.
/// A drag on the ScrollTouchController's area scrolls the items once it goes past the scroll
/// threshold (a share of the scroll range) or the velocity threshold; the release snaps an item
/// to the centre point and hands it on (ITEM_SNAP). Containers are ordered with the data: data
/// indices grow downwards (vertical) or rightwards (horizontal).
/// </summary>
public class ScrollItemController : BaseItemController
{
	#region Consts
	protected const float DEFAULT_SCROLL_THRESHOLD = 0.05f;
	protected const float DEFAULT_VELOCITY_THRESHOLD = 500f;
	protected const float DEFAULT_SNAP_SPEED = 2000f;
	protected const float ARRIVAL_EPSILON = 0.0001f;
	#endregion

	#region Serialized Fields
	[SerializeField]
	protected bool m_IsVertical = false;

	[SerializeField]
	protected bool m_IsLoopable = false;

	[SerializeField]
	protected Transform m_BeginClippingPoint;

	[SerializeField]
	protected Transform m_EndClippingPoint;

	/// <summary>
	/// Where the selected item rests; the middle of the clipping points when not set.
	/// </summary>
	[SerializeField]
	protected Transform m_CenterPoint;

	[SerializeField]
	protected float m_PaddingPerItem = 0f;

	/// <summary>
	/// Share of the scroll range a drag must cover before it scrolls.
	/// </summary>
	[SerializeField]
	protected float m_ScrollThreshold = DEFAULT_SCROLL_THRESHOLD;

	/// <summary>
	/// Drag speed (world units per second) that scrolls at once and makes a release a swipe.
	/// </summary>
	[SerializeField]
	protected float m_VelocityThreshold = DEFAULT_VELOCITY_THRESHOLD;

	/// <summary>
	/// Speed (world units per second) of the snap after a release.
	/// </summary>
	[SerializeField]
	protected float m_SnapSpeed = DEFAULT_SNAP_SPEED;
	#endregion

	#region Members
	protected OneSlideScrollBehaviour m_ScrollBehaviour;
	protected int[] m_ScrollItemReferenceIndex = new int[0];
	protected Vector3[] m_ScrollItemContainersOffset = new Vector3[0];
	protected Vector3 m_PositionOffset = Vector3.zero;

	protected bool m_IsScrolling = false;
	protected bool m_IsAnimating = false;
	protected float m_AnimationRemaining = 0f;
	protected float m_AnimationSpeed = 0f;
	protected bool m_NotifyOnArrival = false;

	/// <summary>
	/// Set at Start: a snap made before (while the tray is set up with its step) is announced
	/// then, once its listeners are ready.
	/// </summary>
	protected bool m_IsStarted = false;
	protected bool m_IsSnapAnnouncePending = false;

	protected bool m_IsDragLockedToItem = false;
	protected int m_TouchStartIndex = 0;
	protected Vector3 m_TouchStartPosition = Vector3.zero;
	protected Vector3 m_LastTouchPosition = Vector3.zero;
	#endregion

	#region Properties
	public bool IsVertical { get { return m_IsVertical; } }
	public bool IsLoopable { get { return m_IsLoopable; } }
	public Transform BeginClippingPoint { get { return m_BeginClippingPoint; } }
	public Transform EndClippingPoint { get { return m_EndClippingPoint; } }
	public Transform CenterPoint { get { return (m_CenterPoint != null) ? m_CenterPoint : transform; } }
	public float PaddingPerItem { get { return m_PaddingPerItem; } }
	public int[] ScrollItemReferenceIndex { get { return m_ScrollItemReferenceIndex; } }
	public Vector3[] ScrollItemContainersOffset { get { return m_ScrollItemContainersOffset; } }

	/// <summary>
	/// How far the list has moved since the containers were laid out.
	/// </summary>
	public Vector3 PositionOffset
	{
		get { return m_PositionOffset; }
		set { m_PositionOffset = value; }
	}

	public OneSlideScrollBehaviour ScrollBehaviour
	{
		get
		{
			if (m_ScrollBehaviour == null)
			{
				m_ScrollBehaviour = new OneSlideScrollBehaviour(this);
			}
			return m_ScrollBehaviour;
		}
		set { m_ScrollBehaviour = value; }
	}

	public float ScrollThreshold
	{
		get { return m_ScrollThreshold; }
		set { m_ScrollThreshold = value; }
	}

	public float VelocityThreshold
	{
		get { return m_VelocityThreshold; }
		set { m_VelocityThreshold = value; }
	}

	/// <summary>
	/// True while the list is dragged or moving to an item.
	/// </summary>
	public bool IsScrolling { get { return m_IsScrolling || m_IsAnimating; } }

	public int DataCount { get { return (m_ScrollData != null) ? m_ScrollData.m_ComponentList.Count : 0; } }

	/// <summary>
	/// Sign, along the axis, of the direction in which data indices grow: -1 (down) for a
	/// vertical list, 1 (right) for a horizontal one.
	/// </summary>
	public float DataDirection { get { return m_IsVertical ? -1f : 1f; } }

	/// <summary>
	/// Data index of the item whose container is nearest the centre point.
	/// </summary>
	public int CurrentDataItemIndex
	{
		get
		{
			int nearest = GetNearestContainerIndex();
			return (nearest >= 0) ? m_ScrollItemReferenceIndex[nearest] : m_SelectedIndex;
		}
	}

	/// <summary>
	/// Distance between two containers' centres along the axis.
	/// </summary>
	public float ItemSpacing
	{
		get
		{
			BoxCollider boxCollider = (m_ItemContainers.Count > 0 && m_ItemContainers[0] != null) ? m_ItemContainers[0].GetComponent<BoxCollider>() : null;
			float size = (boxCollider != null) ? Along(boxCollider.size) : Along(m_ItemContainerSize);
			return size + m_PaddingPerItem;
		}
	}

	/// <summary>
	/// Length between the clipping points along the axis.
	/// </summary>
	public float ScrollRange
	{
		get
		{
			if (m_BeginClippingPoint != null && m_EndClippingPoint != null)
			{
				return Mathf.Abs(Along(m_EndClippingPoint.position) - Along(m_BeginClippingPoint.position));
			}
			return ItemSpacing * m_ItemContainers.Count;
		}
	}
	#endregion

	#region Axis Helpers
	public float Along(Vector3 vector)
	{
		return m_IsVertical ? vector.y : vector.x;
	}

	public Vector3 AlongVector(float along)
	{
		return m_IsVertical ? new Vector3(0f, along, 0f) : new Vector3(along, 0f, 0f);
	}
	#endregion

	#region Mono Methods
	protected override void Start()
	{
		base.Start();
		if (m_ScrollData != null && m_ItemContainers.Count == 0)
		{
			ResetScrollController();
		}

		m_IsStarted = true;
		if (m_IsSnapAnnouncePending && GetSelectedComponent() != null)
		{
			m_IsSnapAnnouncePending = false;
			NotifyObservers(new ScrollEvent(eScrollEvent.SCROLL_SELECT_ITEM, GetSelectedComponent()));
		}
	}

	protected virtual void Update()
	{
		if (!m_IsAnimating)
		{
			return;
		}

		float step = Mathf.Sign(m_AnimationRemaining) * Mathf.Min(Mathf.Abs(m_AnimationRemaining), m_AnimationSpeed * Time.deltaTime);
		bool moved = ScrollBehaviour.Move(AlongVector(step));
		m_AnimationRemaining -= step;
		if (!moved || Mathf.Abs(m_AnimationRemaining) <= ARRIVAL_EPSILON)
		{
			FinishScrollAnimation();
		}
	}
	#endregion

	#region Indices
	public int GetNextIndex(int containerIndex)
	{
		return (containerIndex + 1) % m_ItemContainers.Count;
	}

	public int GetPreviousIndex(int containerIndex)
	{
		return (containerIndex - 1 + m_ItemContainers.Count) % m_ItemContainers.Count;
	}

	/// <summary>
	/// The data index after this one, wrapping to 0 after the last.
	/// </summary>
	public int GetNextDataIndex(int dataIndex)
	{
		return (DataCount == 0) ? 0 : (dataIndex + 1) % DataCount;
	}

	/// <summary>
	/// The data index before this one, wrapping to the last before 0.
	/// </summary>
	public int GetPreviousDataIndex(int dataIndex)
	{
		return (DataCount == 0) ? 0 : (dataIndex - 1 + DataCount) % DataCount;
	}

	protected int WrapDataIndex(int dataIndex)
	{
		return (DataCount == 0) ? 0 : ((dataIndex % DataCount) + DataCount) % DataCount;
	}

	protected Vector3 CenterPosition
	{
		get
		{
			if (m_CenterPoint == null && m_BeginClippingPoint != null && m_EndClippingPoint != null)
			{
				return (m_BeginClippingPoint.position + m_EndClippingPoint.position) * 0.5f;
			}
			return CenterPoint.position;
		}
	}

	protected int GetNearestContainerIndex()
	{
		int nearest = -1;
		float nearestDistance = float.MaxValue;
		float center = Along(CenterPosition);
		for (int i = 0; i < m_ItemContainers.Count && i < m_ScrollItemReferenceIndex.Length; i++)
		{
			if (m_ItemContainers[i] == null)
			{
				continue;
			}
			float distance = Mathf.Abs(Along(m_ItemContainers[i].transform.position) - center);
			if (distance < nearestDistance)
			{
				nearestDistance = distance;
				nearest = i;
			}
		}
		return nearest;
	}
	#endregion

	#region Containers
	/// <summary>
	/// Empties the containers and lays the list out again from its first item.
	/// </summary>
	public virtual void ResetScrollController()
	{
		StopScrolling();
		ClearScrollController();
		if (m_ScrollData == null)
		{
			return;
		}
		AdjustNbItemContainer();
		InitContainers(0, false);
	}

	/// <summary>
	/// Lays the containers out around the data item startItemIndex: at the centre point when
	/// snapping, else at the first item's resting place, one padding inside the begin clipping
	/// point. A looping list puts as many items
	/// before it as after; a non-looping one stays within its items.
	/// </summary>
	public virtual void InitContainers(int startItemIndex, bool isSnapping)
	{
		int count = DataCount;
		if (count == 0)
		{
			ClearScrollController();
			return;
		}
		if (m_ItemContainers.Count == 0)
		{
			AdjustNbItemContainer();
		}
		int nbContainers = m_ItemContainers.Count;
		if (nbContainers == 0)
		{
			return;
		}

		int start = Mathf.Clamp(startItemIndex, 0, count - 1);
		int first = start - (isSnapping ? nbContainers / 2 : 0);
		if (!m_IsLoopable)
		{
			first = Mathf.Clamp(first, 0, Mathf.Max(0, count - nbContainers));
		}

		m_ScrollItemReferenceIndex = new int[nbContainers];
		m_ScrollItemContainersOffset = new Vector3[nbContainers];
		int anchorSlot = 0;
		for (int i = 0; i < nbContainers; i++)
		{
			m_ScrollItemReferenceIndex[i] = WrapDataIndex(first + i);
			if (m_ScrollItemReferenceIndex[i] == start)
			{
				anchorSlot = i;
			}
		}
		UpdateAllContainerImages();

		float spacing = ItemSpacing;
		float anchor;
		if (isSnapping || m_BeginClippingPoint == null)
		{
			anchor = Along(CenterPosition);
		}
		else
		{
			// The first item rests one padding inside the begin clipping point.
			anchor = Along(m_BeginClippingPoint.position) + DataDirection * ((spacing - m_PaddingPerItem) / 2f + m_PaddingPerItem);
		}

		for (int i = 0; i < nbContainers; i++)
		{
			GameObject container = m_ItemContainers[i];
			if (container == null)
			{
				continue;
			}
			float along = anchor + DataDirection * (i - anchorSlot) * spacing;
			Vector3 position = container.transform.position;
			if (m_IsVertical)
			{
				position.y = along;
			}
			else
			{
				position.x = along;
			}
			container.transform.position = position;

			// Across the axis the container sits on the controller's line, plus the adjustment.
			Vector3 localPosition = container.transform.localPosition;
			if (m_IsVertical)
			{
				localPosition.x = GetScrollItemContainerAdjustment(container);
			}
			else
			{
				localPosition.y = GetScrollItemContainerAdjustment(container);
			}
			container.transform.localPosition = localPosition;

			m_ScrollItemContainersOffset[i] = container.transform.position;
		}

		m_PositionOffset = Vector3.zero;
		m_SelectedIndex = start;
		ScrollBehaviour.ResetIndices();
	}

	/// <summary>
	/// Each container shows the data item it references (startIndex is not used by a scroller).
	/// </summary>
	public override void UpdateAllContainerImages(int startIndex = 0)
	{
		for (int i = 0; i < m_ItemContainers.Count && i < m_ScrollItemReferenceIndex.Length; i++)
		{
			ShowDataInContainer(i, m_ScrollItemReferenceIndex[i]);
		}
	}

	/// <summary>
	/// Shows the data item in the container that references it.
	/// </summary>
	public override void UpdateContainerImage(int dataIndex)
	{
		for (int i = m_ScrollItemReferenceIndex.Length - 1; i >= 0; i--)
		{
			if (m_ScrollItemReferenceIndex[i] == dataIndex)
			{
				ShowDataInContainer(i, dataIndex);
				return;
			}
		}
	}

	/// <summary>
	/// Cross-axis shift that centres the container's content on the list: the opposite of the
	/// content's offset from the container's collider centre (0 for a container with no
	/// renderer).
	/// </summary>
	public virtual float GetScrollItemContainerAdjustment(GameObject container)
	{
		Collider collider = container.GetComponent<Collider>();
		Renderer[] renderers = container.GetComponentsInChildren<Renderer>(false);
		if (collider == null || renderers.Length == 0)
		{
			return 0f;
		}
		Bounds contentBounds = renderers[0].bounds;
		for (int i = 1; i < renderers.Length; i++)
		{
			contentBounds.Encapsulate(renderers[i].bounds);
		}
		Vector3 difference = contentBounds.center - collider.bounds.center;
		return m_IsVertical ? -difference.x : -difference.y;
	}
	#endregion

	#region Observer
	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);

		ItemContainer itemContainer = subject as ItemContainer;
		if (itemContainer != null && m_ItemContainers.Contains(itemContainer.gameObject))
		{
			HandleItemContainerTouchEvents(itemContainer, args);
		}
	}

	protected override void OnItemContainerTouchStart(ItemContainer itemContainer)
	{
		base.OnItemContainerTouchStart(itemContainer);
		NotifyObservers(itemContainer);
	}

	protected override void OnItemContainerTouchMoved(ItemContainer itemContainer)
	{
		base.OnItemContainerTouchMoved(itemContainer);
		NotifyObservers(itemContainer);
	}

	protected override void OnItemContainerTouchEnd(ItemContainer itemContainer)
	{
		base.OnItemContainerTouchEnd(itemContainer);
		NotifyObservers(itemContainer);
	}
	#endregion

	#region Scroll Touches
	public override bool OnTouchStart(ScrollTouchController touchCtrl)
	{
		if (!base.OnTouchStart(touchCtrl) || m_ItemContainers.Count == 0)
		{
			m_IsTouching = false;
			return false;
		}

		// A touch stops a move under way and takes the list over where it is.
		if (m_IsAnimating)
		{
			m_IsAnimating = false;
			m_IsScrolling = true;
		}
		m_IsDragLockedToItem = false;
		m_TouchStartIndex = CurrentDataItemIndex;
		m_TouchStartPosition = touchCtrl.CurrentWorldPosition;
		m_LastTouchPosition = m_TouchStartPosition;
		return true;
	}

	/// <summary>
	/// Scrolls with the finger once the drag is long or fast enough. A drag across the axis of a
	/// draggable item is left to the item.
	/// </summary>
	public override void OnTouchMoved(ScrollTouchController touchCtrl)
	{
		if (!m_IsTouching)
		{
			return;
		}

		Vector3 position = touchCtrl.CurrentWorldPosition;
		if (!m_IsScrolling)
		{
			if (m_IsDragLockedToItem)
			{
				m_LastTouchPosition = position;
				return;
			}

			Vector3 drag = position - m_TouchStartPosition;
			float along = Mathf.Abs(Along(drag));
			float across = Mathf.Abs(m_IsVertical ? drag.x : drag.y);
			if (m_TouchedItemContainer != null && m_TouchedItemContainer.GetComponent<TouchableObject>() != null
			    && m_TouchedItemContainer.GetComponent<TouchableObject>().IsDraggable && across > along)
			{
				m_IsDragLockedToItem = true;
				m_LastTouchPosition = position;
				return;
			}

			if (along >= m_ScrollThreshold * ScrollRange || Mathf.Abs(Along(touchCtrl.Velocity)) >= m_VelocityThreshold)
			{
				StartScrolling();
				ScrollBehaviour.Move(AlongVector(Along(position - m_TouchStartPosition)));
				m_LastTouchPosition = position;
				NotifyObservers(touchCtrl);
			}
			return;
		}

		ScrollBehaviour.Move(AlongVector(Along(position - m_LastTouchPosition)));
		m_LastTouchPosition = position;
		NotifyObservers(touchCtrl);
	}

	/// <summary>
	/// A release after a scroll snaps to the behaviour's target and hands it on.
	/// </summary>
	public override void OnTouchEnd(ScrollTouchController touchCtrl)
	{
		if (!m_IsTouching)
		{
			return;
		}
		base.OnTouchEnd(touchCtrl);

		if (m_IsScrolling)
		{
			int target = ScrollBehaviour.GetSnapTarget(m_TouchStartIndex, Along(touchCtrl.Velocity));
			ScrollToDataIndex(target, m_SnapSpeed, true);
		}
	}

	/// <summary>
	/// The drag became a scroll: the item touches under way are cancelled.
	/// </summary>
	protected virtual void StartScrolling()
	{
		m_IsScrolling = true;
		foreach (GameObject containerObject in m_ItemContainers.ToArray())
		{
			ItemContainer itemContainer = (containerObject != null) ? containerObject.GetComponent<ItemContainer>() : null;
			if (itemContainer != null)
			{
				itemContainer.CancelTouch();
			}
		}
		NotifyObservers(new ScrollEvent(eScrollEvent.SCROLL_STARTED, GetSelectedComponent()));
	}

	protected void StopScrolling()
	{
		m_IsScrolling = false;
		m_IsAnimating = false;
		m_AnimationRemaining = 0f;
	}
	#endregion

	#region Scroll To / Snap
	/// <summary>
	/// Makes the data item the selected one where it stands (a tapped tray item), telling no one.
	/// </summary>
	public virtual void SelectItem(string itemId)
	{
		int index = GetItemIndexByItemId(itemId);
		if (index != -1)
		{
			m_SelectedIndex = index;
		}
	}

	/// <summary>
	/// Moves the list at this speed until the item is at the centre point, then, when asked,
	/// hands it on (ITEM_SNAP).
	/// </summary>
	public virtual void ScrollTo(float speed, string itemId, bool notifyOnArrival = true, bool isInstant = false)
	{
		int index = GetItemIndexByItemId(itemId);
		if (index == -1)
		{
			Debug.LogWarning("ScrollTo: no item named " + itemId);
			return;
		}
		ScrollToDataIndex(index, speed, notifyOnArrival);
	}

	/// <summary>
	/// Starts moving the list so that the data item reaches the centre point; a looping list takes
	/// the shorter way round.
	/// </summary>
	protected virtual void ScrollToDataIndex(int dataIndex, float speed, bool notifyOnArrival)
	{
		int nearest = GetNearestContainerIndex();
		if (nearest < 0)
		{
			return;
		}

		int steps = dataIndex - m_ScrollItemReferenceIndex[nearest];
		if (m_IsLoopable && DataCount > 0)
		{
			steps = ((steps % DataCount) + DataCount) % DataCount;
			if (steps > DataCount / 2)
			{
				steps -= DataCount;
			}
		}

		float itemPosition = Along(m_ItemContainers[nearest].transform.position) + DataDirection * steps * ItemSpacing;
		m_AnimationRemaining = Along(CenterPosition) - itemPosition;
		m_AnimationSpeed = speed;
		m_NotifyOnArrival = notifyOnArrival;
		m_IsScrolling = false;
		m_IsAnimating = true;

		if (Mathf.Abs(m_AnimationRemaining) <= ARRIVAL_EPSILON)
		{
			FinishScrollAnimation();
		}
	}

	protected virtual void FinishScrollAnimation()
	{
		m_IsAnimating = false;
		m_IsScrolling = false;
		m_AnimationRemaining = 0f;
		m_SelectedIndex = CurrentDataItemIndex;
		if (m_NotifyOnArrival)
		{
			NotifyObservers(new ScrollEvent(eScrollEvent.ITEM_SNAP, GetSelectedComponent()));
		}
	}

	/// <summary>
	/// Puts the data item at the centre point at once and tells the observers it is selected
	/// (SCROLL_SELECT_ITEM), at Start for a snap made before. An index outside the data is
	/// refused with a warning.
	/// </summary>
	public override void SnapToItem(int index)
	{
		if (m_ScrollData == null || index < 0 || index >= DataCount)
		{
			Debug.LogWarning("SnapToItem: no item at index " + index);
			return;
		}
		StopScrolling();
		InitContainers(index, true);
		if (!m_IsStarted)
		{
			m_IsSnapAnnouncePending = true;
			return;
		}
		NotifyObservers(new ScrollEvent(eScrollEvent.SCROLL_SELECT_ITEM, m_ScrollData.m_ComponentList[index]));
	}

	/// <summary>
	/// Moves the list by a distance along its axis at this speed, without handing anything on.
	/// </summary>
	public virtual void ScrollBy(float distance, float speed)
	{
		m_AnimationRemaining = distance;
		m_AnimationSpeed = speed;
		m_NotifyOnArrival = false;
		m_IsScrolling = false;
		m_IsAnimating = Mathf.Abs(distance) > ARRIVAL_EPSILON;
	}
	#endregion
}
