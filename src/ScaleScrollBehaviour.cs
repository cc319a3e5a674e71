/*
 * Extends the one-slide scroll behaviour so that item containers shrink as they move away from a
 * centre point, and containers that pass a clipping point are moved to the opposite end of the
 * row. Scaling runs once on construction and again after every base move, so each container's
 * scale follows its new position. SwitchItemContainers starts from m_TopIndex when scrolling
 * upwards or m_BottomIndex when scrolling downwards. Each container that has crossed the begin or
 * end clipping point is given the next or previous data index, is placed one gap past the
 * container at the far end, and becomes the new end. CanMove stops a non-loopable list once its
 * first or last data item reaches its clip limit. All gaps use the BoxCollider's local size, which
 * the container's transform scale does not change.
 */
using UnityEngine;

public class ScaleScrollBehaviour : OneSlideScrollBehaviour
{
    /// <summary>
    /// Scale at or beyond the reference distance from the centre; ScaleContainers blends from this
    /// value up to DEFAULT_SCALE_FACTOR, which a container gets when it sits on the centre point.
    /// </summary>
    private const float DOWN_SCALE_FACTOR = 0.5f;
    private const float DEFAULT_SCALE_FACTOR = 1f;

    /// <summary>
    /// Bounds passed to InterpolationAnimation.GetInterpolationRatio in ScaleContainers.
    /// </summary>
    private const int INTERPOLATION_START_VALUE = 0;
    private const int INTERPOLATION_END_VALUE = 1;

    /// <summary>
    /// Selects which half-size GetScaleOneExtent returns.
    /// </summary>
    public enum eAxis
    {
        Axis_X,
        Axis_Y
    }

    /// <summary>
    /// Scales the containers right after base construction, so they already match their distance
    /// from the centre before the first move.
    /// </summary>
    public ScaleScrollBehaviour(ScrollItemController scrollItemController) : base(scrollItemController)
    {
        ScaleContainers();
    }

    ///<see cref="OneSlideScrollBehaviour.SwitchItemContainers"/>
    public override void SwitchItemContainers(Vector3 positionOffset, bool upwards)
    {
        GameObject switchItemContainer = null;
        float localpositionOffset = 0f;
        int index;

        // The loop runs once per container, but each pass re-reads the current end index, which
        // changes after a switch. A fast scroll can therefore recycle several containers in one
        // call. Once the end container has not crossed, the remaining passes repeat the same check
        // without effect.
        for (int i = 0; i < m_ScrollItemController.ItemContainers.Count; i++)
        {
            // Upwards, the top end is the one that leaves past the begin clip; downwards, the
            // bottom end leaves past the end clip.
            index = upwards ? m_TopIndex : m_BottomIndex;
            if (m_ScrollItemController.ItemContainers[index] != null)
            {
                // Despite its name, this holds the world position until it is re-read from
                // localPosition further down.
                Vector3 localPosition = m_ScrollItemController.ItemContainers[index].transform.position;

                if (upwards)
                {
                    // A container is recycled once its pivot is more than half its unscaled height
                    // beyond the begin clip. For example, with the begin clip at y 5 and a
                    // collider size y of 2, the threshold is 6, so a container at y 6.1 is moved.
                    float verticalThreshold = m_ScrollItemController.BeginClippingPoint.position.y + GetScaleOneExtent(m_ScrollItemController.ItemContainers[index].GetComponent<Collider>(), eAxis.Axis_Y);
                    float horizontalThreshold = (m_ScrollItemController.BeginClippingPoint.position.x) - GetScaleOneExtent(m_ScrollItemController.ItemContainers[index].GetComponent<Collider>(), eAxis.Axis_X);
                    float replacementPosition = m_ScrollItemController.IsVertical ? verticalThreshold : horizontalThreshold;
                    if ((m_ScrollItemController.IsVertical && localPosition.y > replacementPosition) || (!m_ScrollItemController.IsVertical && localPosition.x < replacementPosition))
                    {
                        localpositionOffset = 0;
                        // The new content follows the item currently shown at the bottom end.
                        int nextDataIndex = m_ScrollItemController.GetNextDataIndex(m_ScrollItemController.ScrollItemReferenceIndex[m_BottomIndex]);
                        // Without looping, the switch happens only when the returned index is
                        // larger than the bottom item's index; any other result leaves the
                        // container where it is.
                        if (m_ScrollItemController.IsLoopable || nextDataIndex > m_ScrollItemController.ScrollItemReferenceIndex[m_BottomIndex])
                        {
                            m_ScrollItemController.ScrollItemReferenceIndex[index] = nextDataIndex;
                            m_ScrollItemController.UpdateContainerImage(m_ScrollItemController.ScrollItemReferenceIndex[index]);
                            // Cross-axis adjustment, added below to the local coordinate
                            // perpendicular to scrolling.
                            float containerOffset = m_ScrollItemController.GetScrollItemContainerAdjustment(m_ScrollItemController.ItemContainers[index]);

                            switchItemContainer = m_ScrollItemController.ItemContainers[m_BottomIndex];
                            if (m_ScrollItemController.IsVertical)
                            {
                                if (switchItemContainer != null)
                                {
                                    // Pivot-to-collider-centre difference, so the container is
                                    // placed by its collider centre rather than by its pivot.
                                    localpositionOffset = m_ScrollItemController.ItemContainers[index].transform.position.y - m_ScrollItemController.ItemContainers[index].GetComponent<Collider>().bounds.center.y;

                                    // New y is the bottom container's centre minus both half
                                    // heights and the padding, plus the pivot difference. For
                                    // example, a centre of -4, two heights of 2, padding 0.5 and a
                                    // pivot difference of 0 give -4 - 1 - 1 - 0.5 = -6.5.
                                    localPosition.y = switchItemContainer.GetComponent<Collider>().bounds.center.y - GetScaleOneExtent(m_ScrollItemController.ItemContainers[index].GetComponent<Collider>(), eAxis.Axis_Y) - GetScaleOneExtent(switchItemContainer.GetComponent<Collider>(), eAxis.Axis_Y) - m_ScrollItemController.PaddingPerItem + localpositionOffset;
                                    m_ScrollItemController.ItemContainers[index].transform.position = localPosition;

                                    // Stored relative to positionOffset, so positionOffset plus
                                    // this value gives back the placed y.
                                    m_ScrollItemController.ScrollItemContainersOffset[index].y = localPosition.y - positionOffset.y;
                                }

                                // Switches to local coordinates to set the cross axis: local x
                                // becomes the pivot-to-centre difference plus the adjustment.
                                localPosition = m_ScrollItemController.ItemContainers[index].transform.localPosition;
                                localPosition.x = m_ScrollItemController.ItemContainers[index].transform.position.x - m_ScrollItemController.ItemContainers[index].GetComponent<Collider>().bounds.center.x;
                                localPosition.x += containerOffset;
                                m_ScrollItemController.ItemContainers[index].transform.localPosition = localPosition;
                            }
                            else
                            {
                                if (switchItemContainer != null)
                                {
                                    localpositionOffset = m_ScrollItemController.ItemContainers[index].transform.position.x - m_ScrollItemController.ItemContainers[index].GetComponent<Collider>().bounds.center.x;
                                    // In a horizontal list, upward scrolling moves containers left
                                    // (the check above uses x < threshold), so the bottom end lies
                                    // to the right and the container goes one gap past it on the
                                    // +x side.
                                    localPosition.x = switchItemContainer.GetComponent<Collider>().bounds.center.x + GetScaleOneExtent(m_ScrollItemController.ItemContainers[index].GetComponent<Collider>(), eAxis.Axis_X) + GetScaleOneExtent(switchItemContainer.GetComponent<Collider>(), eAxis.Axis_X) + m_ScrollItemController.PaddingPerItem + localpositionOffset;
                                    m_ScrollItemController.ItemContainers[index].transform.position = localPosition;
                                    m_ScrollItemController.ScrollItemContainersOffset[index].x = localPosition.x - positionOffset.x;
                                }

                                localPosition = m_ScrollItemController.ItemContainers[index].transform.localPosition;
                                localPosition.y = m_ScrollItemController.ItemContainers[index].transform.position.y - m_ScrollItemController.ItemContainers[index].GetComponent<Collider>().bounds.center.y;
                                localPosition.y += containerOffset;
                                m_ScrollItemController.ItemContainers[index].transform.localPosition = localPosition;
                            }
                            
                            // The moved container becomes the bottom end, and the container after
                            // it in index order becomes the top. This keeps the two indices
                            // adjacent in the ring.
                            m_BottomIndex = index;
                            m_TopIndex = m_ScrollItemController.GetNextIndex(index);
                        }
                    }
                }
                else
                {
                    // Mirrors the upward case: the container is recycled once it is more than half
                    // its unscaled height below the end clip, or more than half its width to the
                    // right of it.
                    float verticalThreshold = m_ScrollItemController.EndClippingPoint.position.y - GetScaleOneExtent(m_ScrollItemController.ItemContainers[index].GetComponent<Collider>(), eAxis.Axis_Y);
                    float horizontalThreshold = (m_ScrollItemController.EndClippingPoint.position.x) + GetScaleOneExtent(m_ScrollItemController.ItemContainers[index].GetComponent<Collider>(), eAxis.Axis_X);
                    float replacementposition = m_ScrollItemController.IsVertical ? verticalThreshold : horizontalThreshold;
                    if ((m_ScrollItemController.IsVertical && localPosition.y < replacementposition) || (!m_ScrollItemController.IsVertical && localPosition.x > replacementposition))
                    {
                        localpositionOffset = 0;
                        // The new content precedes the item currently shown at the top end.
                        int previousDataIndex = m_ScrollItemController.GetPreviousDataIndex(m_ScrollItemController.ScrollItemReferenceIndex[m_TopIndex]);
                        // Without looping, the switch happens only when the returned index is
                        // smaller than the top item's index.
                        if (m_ScrollItemController.IsLoopable || previousDataIndex < m_ScrollItemController.ScrollItemReferenceIndex[m_TopIndex])
                        {
                            m_ScrollItemController.ScrollItemReferenceIndex[index] = previousDataIndex;
                            m_ScrollItemController.UpdateContainerImage(m_ScrollItemController.ScrollItemReferenceIndex[index]);
                            float containerOffset = m_ScrollItemController.GetScrollItemContainerAdjustment(m_ScrollItemController.ItemContainers[index]);

                            switchItemContainer = m_ScrollItemController.ItemContainers[m_TopIndex];
                            if (m_ScrollItemController.IsVertical)
                            {
                                if (switchItemContainer != null)
                                {
                                    localpositionOffset = m_ScrollItemController.ItemContainers[index].transform.position.y - m_ScrollItemController.ItemContainers[index].GetComponent<Collider>().bounds.center.y;
                                    // Places the container above the top container: its centre
                                    // plus both half heights and the padding, plus the pivot
                                    // difference.
                                    localPosition.y = switchItemContainer.GetComponent<Collider>().bounds.center.y + GetScaleOneExtent(m_ScrollItemController.ItemContainers[index].GetComponent<Collider>(), eAxis.Axis_Y) + GetScaleOneExtent(switchItemContainer.GetComponent<Collider>(), eAxis.Axis_Y) + m_ScrollItemController.PaddingPerItem + localpositionOffset;

                                    m_ScrollItemController.ScrollItemContainersOffset[index].y = localPosition.y - positionOffset.y;
                                    m_ScrollItemController.ItemContainers[index].transform.position = localPosition;
                                }
                                localPosition = m_ScrollItemController.ItemContainers[index].transform.localPosition;
                                localPosition.x = m_ScrollItemController.ItemContainers[index].transform.position.x - m_ScrollItemController.ItemContainers[index].GetComponent<Collider>().bounds.center.x;
                                localPosition.x += containerOffset;
                                m_ScrollItemController.ItemContainers[index].transform.localPosition = localPosition;
                            }
                            else
                            {
                                if (switchItemContainer != null)
                                {
                                    localpositionOffset = m_ScrollItemController.ItemContainers[index].transform.position.x - m_ScrollItemController.ItemContainers[index].GetComponent<Collider>().bounds.center.x;
                                    // Places the container to the left of the top container, one
                                    // gap away, mirroring the upward horizontal case.
                                    localPosition.x = switchItemContainer.GetComponent<Collider>().bounds.center.x - GetScaleOneExtent(m_ScrollItemController.ItemContainers[index].GetComponent<Collider>(), eAxis.Axis_X) - GetScaleOneExtent(switchItemContainer.GetComponent<Collider>(), eAxis.Axis_X) - m_ScrollItemController.PaddingPerItem + localpositionOffset;

                                    m_ScrollItemController.ScrollItemContainersOffset[index].x = localPosition.x - positionOffset.x;
                                    m_ScrollItemController.ItemContainers[index].transform.position = localPosition;
                                }
                                localPosition = m_ScrollItemController.ItemContainers[index].transform.localPosition;
                                localPosition.y = m_ScrollItemController.ItemContainers[index].transform.position.y - m_ScrollItemController.ItemContainers[index].GetComponent<Collider>().bounds.center.y;
                                localPosition.y += containerOffset;
                                m_ScrollItemController.ItemContainers[index].transform.localPosition = localPosition;
                            }

                            // The moved container becomes the top end, and the container before it
                            // in index order becomes the bottom.
                            m_TopIndex = index;
                            m_BottomIndex = m_ScrollItemController.GetPreviousIndex(index);
                        }
                    }
                }
            }//if has container
        }//for each
    }

    /// <see cref="OneSlideScrollBehaviour.MoveItemContainersByPositionOffset"/>
    protected override void MoveItemContainersByPositionOffset(Vector3 positionOffset)
    {
        // Scaling runs after the base move, so it reads the positions that move produced.
        base.MoveItemContainersByPositionOffset(positionOffset);
        ScaleContainers();
    }

    /// <see cref="OneSlideScrollBehaviour.CanMove"/>
    protected override bool CanMove(Vector3 positionOffset, bool upwards)
    {
        // A loopable list is never blocked; the method returns true.
        if (!m_ScrollItemController.IsLoopable)
        {
            float containerOffset = 0;
            float offset = 0;
            GameObject container = null;
            // Checks whether the bottom end shows the last data item while scrolling upwards.
            if (upwards && m_ScrollItemController.ScrollItemReferenceIndex[m_BottomIndex] == m_ScrollItemController.ScrollData.m_ComponentList.Count - 1)
            {
                container = m_ScrollItemController.ItemContainers[m_BottomIndex];
                if (m_ScrollItemController.IsVertical)
                {
                    containerOffset = container.transform.position.y - container.GetComponent<Collider>().bounds.center.y;
                    // Overshoot past the limit, which lies half a height plus the padding above
                    // the end clip. For example, an end clip at -5, half height 1, padding 0.5 and
                    // a pivot difference of 0 put the limit at -3.5. A container at -3.2 gives
                    // 0.3, which is passed to OffsetContainers before movement is refused.
                    offset = container.transform.position.y - (m_ScrollItemController.EndClippingPoint.position.y + GetScaleOneExtent(container.GetComponent<Collider>(), eAxis.Axis_Y) + m_ScrollItemController.PaddingPerItem + containerOffset);
                    if (offset >= 0)
                    {
                        OffsetContainers(offset, positionOffset);
                        return false;
                    }
                }
                else
                {
                    containerOffset = container.transform.position.x - container.GetComponent<Collider>().bounds.center.x;
                    offset = container.transform.position.x - (m_ScrollItemController.EndClippingPoint.position.x - GetScaleOneExtent(container.GetComponent<Collider>(), eAxis.Axis_X) - m_ScrollItemController.PaddingPerItem + containerOffset);
                    // In a horizontal list the limit lies to the left of the end clip, so the sign
                    // flips and any result at or below zero blocks movement.
                    if (offset <= 0)
                    {
                        OffsetContainers(offset, positionOffset);
                        return false;
                    }
                }
            }
            // Checks whether the top end shows data item 0 while scrolling downwards; this can
            // only apply when the check above did not.
            if (!upwards && m_ScrollItemController.ScrollItemReferenceIndex[m_TopIndex] == 0)
            {
                container = m_ScrollItemController.ItemContainers[m_TopIndex];
                if (m_ScrollItemController.IsVertical)
                {
                    containerOffset = container.transform.position.y - container.GetComponent<Collider>().bounds.center.y;
                    // The limit lies half a height plus the padding below the begin clip; any
                    // result at or below zero is passed to OffsetContainers, and movement is
                    // refused.
                    offset = container.transform.position.y - (m_ScrollItemController.BeginClippingPoint.position.y - GetScaleOneExtent(container.GetComponent<Collider>(), eAxis.Axis_Y) - m_ScrollItemController.PaddingPerItem + containerOffset);
                    if (offset <= 0)
                    {
                        OffsetContainers(offset, positionOffset);
                        return false;
                    }
                }
                else
                {
                    containerOffset = container.transform.position.x - container.GetComponent<Collider>().bounds.center.x;
                    // In a horizontal list the limit lies to the right of the begin clip, so any
                    // result at or above zero blocks movement.
                    offset = container.transform.position.x - (m_ScrollItemController.BeginClippingPoint.position.x + GetScaleOneExtent(container.GetComponent<Collider>(), eAxis.Axis_X) + m_ScrollItemController.PaddingPerItem + containerOffset);
                    if (offset >= 0)
                    {
                        OffsetContainers(offset, positionOffset);
                        return false;
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Scale falls with distance from the centre point along the scroll axis. That distance is
    /// measured against the gap between the centre and the begin clip.
    /// </summary>
    private void ScaleContainers()
    {
        float interpolationRatio;
        float scale;
        // Reference distance: a container this far from the centre reaches the value 0 passed into
        // the ratio.
        Vector3 refDistance = m_ScrollItemController.CenterPoint.transform.position - m_ScrollItemController.BeginClippingPoint.transform.position;

        for (int i = 0; i < m_ScrollItemController.ItemContainers.Count; i++)
        {
            if (m_ScrollItemController.ItemContainers[i] != null)
            {
                Vector3 distance = m_ScrollItemController.ItemContainers[i].transform.position - m_ScrollItemController.CenterPoint.transform.position;
                if (m_ScrollItemController.IsVertical)
                {
                    // The value passed in is 1 minus the absolute distance over the reference. For
                    // example, a reference y of 4 and a container 1 unit from the centre give
                    // 0.75. Mathf.Lerp clamps whatever ratio comes back to 0..1 before blending
                    // from 0.5 to 1.
                    interpolationRatio = InterpolationAnimation.GetInterpolationRatio(INTERPOLATION_START_VALUE, INTERPOLATION_END_VALUE, (1f - Mathf.Abs(distance.y / refDistance.y)), InterpolationAnimation.EaseInOutType.Linear);
                }
                else
                {
                    interpolationRatio = InterpolationAnimation.GetInterpolationRatio(INTERPOLATION_START_VALUE, INTERPOLATION_END_VALUE, (1f - Mathf.Abs(distance.x / refDistance.x)), InterpolationAnimation.EaseInOutType.Linear);
                }

                scale = Mathf.Lerp(DOWN_SCALE_FACTOR, DEFAULT_SCALE_FACTOR, interpolationRatio);
                // Only x and y are scaled; z stays at 1.
                m_ScrollItemController.ItemContainers[i].transform.localScale = new Vector3(scale, scale, 1f);
            }
        }
    }

    /// <summary>
    /// Returns half the BoxCollider's local size on the chosen axis, which the transform scale set
    /// by ScaleContainers does not change. The collider must be a BoxCollider.
    /// </summary>
    private float GetScaleOneExtent(Collider itemCollider, eAxis axis)
    {
        BoxCollider boxCollider = itemCollider as BoxCollider;

        return (axis == eAxis.Axis_X ? boxCollider.size.x / 2f : boxCollider.size.y / 2f);
    }
}
