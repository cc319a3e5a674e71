using UnityEngine;

/// <summary>
/// How a ScrollItemController's containers move: each move shifts them along the scroll axis,
/// a container that leaves past one clipping point is recycled past the other end with the next
/// (or previous) data item, and a non-looping list stops at its first and last items. A release
/// moves at most one slide: a fast swipe goes to the neighbour of the item held when the touch
/// began, a slow one to the item nearest the centre.
/// "Upwards" is the direction that brings the next data items in: up for a vertical list, left
/// for a horizontal one. m_TopIndex and m_BottomIndex are the containers at the two ends.
/// </summary>
public class OneSlideScrollBehaviour
{
	#region Members
	protected ScrollItemController m_ScrollItemController;
	public int m_TopIndex;
	public int m_BottomIndex;
	protected float m_ScrollDirection = 1f;
	#endregion

	#region Constructor
	public OneSlideScrollBehaviour(ScrollItemController scrollItemController)
	{
		m_ScrollItemController = scrollItemController;
		ResetIndices();
	}
	#endregion

	#region Properties
	/// <summary>
	/// Sign of the last move along the scroll axis (1 or -1).
	/// </summary>
	public float ScrollDirection { get { return m_ScrollDirection; } }
	#endregion

	#region Public Methods
	/// <summary>
	/// Finds the end containers from their positions: the top one is furthest up (vertical) or
	/// left (horizontal).
	/// </summary>
	public virtual void ResetIndices()
	{
		m_TopIndex = 0;
		m_BottomIndex = 0;
		float topCoordinate = float.MaxValue;
		float bottomCoordinate = float.MinValue;
		for (int i = 0; i < m_ScrollItemController.ItemContainers.Count; i++)
		{
			GameObject container = m_ScrollItemController.ItemContainers[i];
			if (container == null)
			{
				continue;
			}
			float coordinate = m_ScrollItemController.DataDirection * m_ScrollItemController.Along(container.transform.position);
			if (coordinate < topCoordinate)
			{
				topCoordinate = coordinate;
				m_TopIndex = i;
			}
			if (coordinate > bottomCoordinate)
			{
				bottomCoordinate = coordinate;
				m_BottomIndex = i;
			}
		}
	}

	/// <summary>
	/// Moves the containers by this offset along the scroll axis; returns false when the list
	/// end refuses the move.
	/// </summary>
	public virtual bool Move(Vector3 offset)
	{
		float along = m_ScrollItemController.Along(offset);
		if (along == 0f || m_ScrollItemController.ItemContainers.Count == 0)
		{
			return true;
		}

		bool upwards = m_ScrollItemController.IsVertical ? along > 0f : along < 0f;
		m_ScrollDirection = Mathf.Sign(along);

		if (!CanMove(m_ScrollItemController.PositionOffset, upwards))
		{
			return false;
		}

		Vector3 positionOffset = m_ScrollItemController.PositionOffset + m_ScrollItemController.AlongVector(along);
		m_ScrollItemController.PositionOffset = positionOffset;
		MoveItemContainersByPositionOffset(positionOffset);
		SwitchItemContainers(positionOffset, upwards);
		return true;
	}

	/// <summary>
	/// The data item a release goes to: with a swipe at least VelocityThreshold fast, the
	/// neighbour of the item held when the touch began, in the swipe's direction; otherwise the
	/// item nearest the centre. A non-looping list stays within its items.
	/// </summary>
	public virtual int GetSnapTarget(int touchStartIndex, float velocity)
	{
		int count = m_ScrollItemController.DataCount;
		if (count == 0)
		{
			return 0;
		}

		if (Mathf.Abs(velocity) >= m_ScrollItemController.VelocityThreshold)
		{
			// Moving against the data direction brings the next item in.
			int step = (int)(-Mathf.Sign(velocity) * m_ScrollItemController.DataDirection);
			int target = touchStartIndex + step;
			if (m_ScrollItemController.IsLoopable)
			{
				return (target % count + count) % count;
			}
			return Mathf.Clamp(target, 0, count - 1);
		}
		return m_ScrollItemController.CurrentDataItemIndex;
	}

	/// <summary>
	/// Moves the containers back by this offset along the scroll axis from positionOffset (used to
	/// undo an overshoot past the end of the list).
	/// </summary>
	public void OffsetContainers(float offset, Vector3 positionOffset)
	{
		Vector3 newOffset = positionOffset - m_ScrollItemController.AlongVector(offset);
		m_ScrollItemController.PositionOffset = newOffset;
		MoveItemContainersByPositionOffset(newOffset);
	}

	/// <summary>
	/// Recycles the containers that crossed a clipping point: upwards, the top container goes
	/// past the bottom one with the data item after the bottom one's; downwards the other way.
	/// A non-looping list recycles only within its items.
	/// </summary>
	public virtual void SwitchItemContainers(Vector3 positionOffset, bool upwards)
	{
		ScrollItemController controller = m_ScrollItemController;
		if (controller.BeginClippingPoint == null || controller.EndClippingPoint == null)
		{
			return;
		}
		float dataDirection = controller.DataDirection;

		for (int i = 0; i < controller.ItemContainers.Count; i++)
		{
			int index = upwards ? m_TopIndex : m_BottomIndex;
			GameObject container = controller.ItemContainers[index];
			if (container == null)
			{
				continue;
			}
			float extent = GetExtent(container);
			float position = controller.Along(container.transform.position);

			if (upwards)
			{
				float threshold = controller.Along(controller.BeginClippingPoint.position) - dataDirection * extent;
				if (dataDirection * (position - threshold) < 0f)
				{
					int nextDataIndex = controller.GetNextDataIndex(controller.ScrollItemReferenceIndex[m_BottomIndex]);
					if (controller.IsLoopable || nextDataIndex > controller.ScrollItemReferenceIndex[m_BottomIndex])
					{
						controller.ScrollItemReferenceIndex[index] = nextDataIndex;
						controller.UpdateContainerImage(nextDataIndex);
						GameObject neighbour = controller.ItemContainers[m_BottomIndex];
						float newPosition = CenterAlong(neighbour) + dataDirection * (extent + GetExtent(neighbour) + controller.PaddingPerItem) + PivotOffset(container);
						PlaceContainer(index, newPosition, positionOffset);
						m_BottomIndex = index;
						m_TopIndex = controller.GetNextIndex(index);
					}
				}
			}
			else
			{
				float threshold = controller.Along(controller.EndClippingPoint.position) + dataDirection * extent;
				if (dataDirection * (position - threshold) > 0f)
				{
					int previousDataIndex = controller.GetPreviousDataIndex(controller.ScrollItemReferenceIndex[m_TopIndex]);
					if (controller.IsLoopable || previousDataIndex < controller.ScrollItemReferenceIndex[m_TopIndex])
					{
						controller.ScrollItemReferenceIndex[index] = previousDataIndex;
						controller.UpdateContainerImage(previousDataIndex);
						GameObject neighbour = controller.ItemContainers[m_TopIndex];
						float newPosition = CenterAlong(neighbour) - dataDirection * (extent + GetExtent(neighbour) + controller.PaddingPerItem) + PivotOffset(container);
						PlaceContainer(index, newPosition, positionOffset);
						m_TopIndex = index;
						m_BottomIndex = controller.GetPreviousIndex(index);
					}
				}
			}
		}
	}
	#endregion

	#region Protected Methods
	/// <summary>
	/// Every container sits at its own offset plus the list's position offset along the axis.
	/// </summary>
	protected virtual void MoveItemContainersByPositionOffset(Vector3 positionOffset)
	{
		ScrollItemController controller = m_ScrollItemController;
		for (int i = 0; i < controller.ItemContainers.Count; i++)
		{
			GameObject container = controller.ItemContainers[i];
			if (container == null)
			{
				continue;
			}
			Vector3 position = container.transform.position;
			float along = controller.Along(controller.ScrollItemContainersOffset[i]) + controller.Along(positionOffset);
			if (controller.IsVertical)
			{
				position.y = along;
			}
			else
			{
				position.x = along;
			}
			container.transform.position = position;
		}
	}

	/// <summary>
	/// A non-looping list refuses to go past its last item (upwards) or its first (downwards):
	/// once the end item has passed its resting place, one padding inside the clipping point,
	/// the containers are moved back by the overshoot and the move is refused.
	/// </summary>
	protected virtual bool CanMove(Vector3 positionOffset, bool upwards)
	{
		ScrollItemController controller = m_ScrollItemController;
		if (controller.IsLoopable || controller.BeginClippingPoint == null || controller.EndClippingPoint == null)
		{
			return true;
		}
		float dataDirection = controller.DataDirection;

		if (upwards && controller.ScrollItemReferenceIndex[m_BottomIndex] == controller.DataCount - 1)
		{
			GameObject container = controller.ItemContainers[m_BottomIndex];
			float rest = controller.Along(controller.EndClippingPoint.position) - dataDirection * (GetExtent(container) + controller.PaddingPerItem) + PivotOffset(container);
			float offset = controller.Along(container.transform.position) - rest;
			if (dataDirection * offset <= 0f)
			{
				OffsetContainers(offset, positionOffset);
				return false;
			}
		}
		if (!upwards && controller.ScrollItemReferenceIndex[m_TopIndex] == 0)
		{
			GameObject container = controller.ItemContainers[m_TopIndex];
			float rest = controller.Along(controller.BeginClippingPoint.position) + dataDirection * (GetExtent(container) + controller.PaddingPerItem) + PivotOffset(container);
			float offset = controller.Along(container.transform.position) - rest;
			if (dataDirection * offset >= 0f)
			{
				OffsetContainers(offset, positionOffset);
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Half the container's box size along the axis, ignoring its scale.
	/// </summary>
	protected float GetExtent(GameObject container)
	{
		BoxCollider boxCollider = container.GetComponent<BoxCollider>();
		return (boxCollider != null) ? m_ScrollItemController.Along(boxCollider.size) / 2f : 0f;
	}

	protected float CenterAlong(GameObject container)
	{
		Collider collider = container.GetComponent<Collider>();
		return m_ScrollItemController.Along((collider != null) ? collider.bounds.center : container.transform.position);
	}

	/// <summary>
	/// Distance from the collider centre to the pivot along the axis.
	/// </summary>
	protected float PivotOffset(GameObject container)
	{
		return m_ScrollItemController.Along(container.transform.position) - CenterAlong(container);
	}

	/// <summary>
	/// Puts a recycled container at this coordinate along the axis, keeps its offset relative to
	/// the list, and resets its cross-axis local position to the controller's adjustment.
	/// </summary>
	protected void PlaceContainer(int index, float along, Vector3 positionOffset)
	{
		ScrollItemController controller = m_ScrollItemController;
		GameObject container = controller.ItemContainers[index];
		float adjustment = controller.GetScrollItemContainerAdjustment(container);

		Vector3 position = container.transform.position;
		if (controller.IsVertical)
		{
			position.y = along;
			container.transform.position = position;
			controller.ScrollItemContainersOffset[index].y = along - positionOffset.y;
			Vector3 localPosition = container.transform.localPosition;
			localPosition.x = PivotOffsetCross(container) + adjustment;
			container.transform.localPosition = localPosition;
		}
		else
		{
			position.x = along;
			container.transform.position = position;
			controller.ScrollItemContainersOffset[index].x = along - positionOffset.x;
			Vector3 localPosition = container.transform.localPosition;
			localPosition.y = PivotOffsetCross(container) + adjustment;
			container.transform.localPosition = localPosition;
		}
	}

	protected float PivotOffsetCross(GameObject container)
	{
		Collider collider = container.GetComponent<Collider>();
		Vector3 center = (collider != null) ? collider.bounds.center : container.transform.position;
		return m_ScrollItemController.IsVertical ? container.transform.position.x - center.x : container.transform.position.y - center.y;
	}
	#endregion
}
