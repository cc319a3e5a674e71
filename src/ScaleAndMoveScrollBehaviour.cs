/*
 * Drives a one-slide carousel in which item containers are recycled from one end of the visible
 * strip to the other as they scroll past a clipping point, and each container is shrunk and
 * lowered the farther it sits horizontally from the controller's centre point.
 * SwitchItemContainers recycles containers and rewrites the controller's data-index, offset and
 * top/bottom bookkeeping; CanMove stops a non-looping list at its first or last item.
 * MoveItemContainersByPositionOffset lets the base class move everything and then reapplies scale
 * and lowering through MoveContainers. Every extent used for spacing and clipping comes from the
 * unscaled BoxCollider size, so the visual shrinking does not change where containers are placed
 * or clipped. The controller holds all shared state, and its clipping and centre points must exist
 * at construction because MoveContainers already runs there.
 */
using UnityEngine;

/// <summary>
/// Scale and move scroll behaviour.
/// This script is created for Theme Scroller Scene, it is used as an example for scroll behaviour script.
/// This behaviour will scale the container image down towards their outer edge, so it would give a
/// zoom out effect on the main image. It also translate the containers down so the containers would
/// look like they are moving towards the centre when scrolling.
/// this script is written for two axis, therefore there will be code duplication, the code is written
/// in this way to optimise performance.
/// </summary>
public class ScaleAndMoveScrollBehaviour : OneSlideScrollBehaviour
{

    /// <summary>
    /// Picks which half of a BoxCollider's size GetScaleOneExtent returns; any value other than
    /// Axis_X yields the Y half.
    /// </summary>
    public enum eAxis
    {
        Axis_X,
        Axis_Y
    }
    
    /// <summary>
    /// Local Y given to a container at the carousel limit; containers at the centre get
    /// DEFAULT_Y_POSITION, and MoveContainers lerps between the two.
    /// </summary>
    private const float FINAL_Y_POSITION = -125f;
    private const float DEFAULT_Y_POSITION = 0.0f;
    private const float DEFAULT_SCALE = 1.0f;
    /// <summary>
    /// Scale reached at the carousel limit, against DEFAULT_SCALE at the centre; a ratio of 0.5
    /// gives scale 0.875 and local Y -62.5.
    /// </summary>
    private const float DOWN_SCALE = 0.75f;

    /// <summary>
    /// Input and output range passed to InterpolationAnimation.GetInterpolationRatio when easing
    /// the normalized distance.
    /// </summary>
    private const int INTERPOLATION_START_VALUE = 0;
    private const int INTERPOLATION_END_VALUE = 1;
    
    /// <summary>
    /// World X of the edge where containers reach full shrink and lowering; 0 is treated as unset
    /// and replaced by BeginClippingPoint's X on the next MoveContainers call, so an edge exactly
    /// at X 0 cannot be configured.
    /// </summary>
    public float m_CarouselLimitX;

    /// <summary>
    /// MoveContainers runs at once so containers are scaled and lowered before the first scroll; it
    /// reads m_ScrollItemController, which must therefore be set once the base constructor returns.
    /// </summary>
    public ScaleAndMoveScrollBehaviour(ScrollItemController scrollItemController, float carouselLimitX)
        : base(scrollItemController)
    {
        m_CarouselLimitX = carouselLimitX;
        MoveContainers();
    }
    
    /// <summary>
    /// Switch end container with another container, the selection of which container depending on the parameter upwards
    /// This function also handles switching of all containers so their content will match with the data index.
    /// </summary>
    /// <param name="positionOffset">Position offset</param>
    /// <param name="upwards">If set to <c>true</c> switch with the top container.</param>
    public override void SwitchItemContainers(Vector3 positionOffset, bool upwards)
    {
        // adjacent is the container the recycled one is placed next to; spaceBetween holds the
        // recycled container's pivot-to-collider-centre offset, turning a target collider centre
        // into a transform position.
        GameObject adjacent = null;
        float spaceBetween = 0.0f;
        // Runs once per container, so one call recycles at most Count containers; once a pass
        // finds the end container still inside the clipping point, later passes test that same
        // container again and change nothing.
        for (int i = 0; i < m_ScrollItemController.ItemContainers.Count; i++)
        {
            // Upwards tests the top container and downwards the bottom one; indices rotate after
            // each successful pass, so the next pass tests the new end.
            int itemContainerIndex = upwards ? m_TopIndex : m_BottomIndex;

            if (m_ScrollItemController.ItemContainers[itemContainerIndex] != null)
            {
                Vector3 tempPosition = m_ScrollItemController.ItemContainers[itemContainerIndex].transform.position;

                if (upwards) //Get the position
                {
                    // The container is fully past the begin edge once it is more than half its
                    // unscaled size beyond BeginClippingPoint: above it when vertical, at smaller
                    // X when horizontal.
                    float clippingPoint = m_ScrollItemController.BeginClippingPoint.position.y
                        + (GetScaleOneExtent(m_ScrollItemController.ItemContainers[itemContainerIndex].GetComponent<Collider>(), (eAxis.Axis_Y)));
                    
                    float clippingPointReverse = m_ScrollItemController.BeginClippingPoint.position.x
                        - (GetScaleOneExtent(m_ScrollItemController.ItemContainers[itemContainerIndex].GetComponent<Collider>(), (eAxis.Axis_X)));
                    
                    float checkedValue = m_ScrollItemController.IsVertical ? clippingPoint : clippingPointReverse;

                    // Check if it is scrolling up (position.y is more than clipping point Y-axis when scrolling vertically) (position.x is less than clipping point X-axis when scrolling horizontally)
                    if ((m_ScrollItemController.IsVertical && tempPosition.y > checkedValue) || (!m_ScrollItemController.IsVertical && tempPosition.x < checkedValue))
                    {
                        spaceBetween = DEFAULT_Y_POSITION;
                        int nextDataIndex = m_ScrollItemController.GetNextDataIndex(m_ScrollItemController.ScrollItemReferenceIndex[m_BottomIndex]);

                        // A looping list always recycles; otherwise the next data index must
                        // exceed the bottom container's, so recycling stops at the end of the data
                        // and the container stays put.
                        if (m_ScrollItemController.IsLoopable || nextDataIndex > m_ScrollItemController.ScrollItemReferenceIndex[m_BottomIndex])
                        {
                            m_ScrollItemController.ScrollItemReferenceIndex[itemContainerIndex] = nextDataIndex;
                            m_ScrollItemController.UpdateContainerImage(m_ScrollItemController.ScrollItemReferenceIndex[itemContainerIndex]);
                            // Read after UpdateContainerImage so the adjustment reflects the newly
                            // shown item; it is applied on the cross axis below.
                            float containerAdjustment = m_ScrollItemController.GetScrollItemContainerAdjustment(m_ScrollItemController.ItemContainers[itemContainerIndex]);
                            adjacent = m_ScrollItemController.ItemContainers[m_BottomIndex];
                            if (m_ScrollItemController.IsVertical)
                            {
                                if (adjacent != null)
                                {
                                    // Target collider centre = adjacent centre - own half height -
                                    // adjacent half height - padding, plus the pivot offset. With
                                    // adjacent centre y 0, half heights 50 and 50, padding 10 and
                                    // pivot offset 0, the container moves to y -110, just below
                                    // its neighbour.
                                    spaceBetween = m_ScrollItemController.ItemContainers[itemContainerIndex].transform.position.y - m_ScrollItemController.ItemContainers[itemContainerIndex].GetComponent<Collider>().bounds.center.y;
                                    tempPosition.y = adjacent.GetComponent<Collider>().bounds.center.y
                                        - GetScaleOneExtent(m_ScrollItemController.ItemContainers[itemContainerIndex].GetComponent<Collider>(), (eAxis.Axis_Y))
                                            - GetScaleOneExtent(adjacent.GetComponent<Collider>(), (eAxis.Axis_Y))
                                            - m_ScrollItemController.PaddingPerItem + spaceBetween;
                                    m_ScrollItemController.ItemContainers[itemContainerIndex].transform.position = tempPosition;
                                    // Stores the new position relative to the current
                                    // positionOffset in the controller's per-container offset.
                                    m_ScrollItemController.ScrollItemContainersOffset[itemContainerIndex].y = tempPosition.y - positionOffset.y;
                                }
                                // Cross axis: the local X becomes the pivot-to-collider-centre
                                // offset plus the item's adjustment; this runs even when there is
                                // no adjacent container.
                                tempPosition = m_ScrollItemController.ItemContainers[itemContainerIndex].transform.localPosition;
                                tempPosition.x = m_ScrollItemController.ItemContainers[itemContainerIndex].transform.position.x - m_ScrollItemController.ItemContainers[itemContainerIndex].GetComponent<Collider>().bounds.center.x;
                                tempPosition.x += containerAdjustment;
                                m_ScrollItemController.ItemContainers[itemContainerIndex].transform.localPosition = tempPosition;
                            }
                            else
                            {
                                if (adjacent != null)
                                {
                                    spaceBetween = m_ScrollItemController.ItemContainers[itemContainerIndex].transform.position.x - m_ScrollItemController.ItemContainers[itemContainerIndex].GetComponent<Collider>().bounds.center.x;
                                    // Horizontal mirror: the recycled container goes to the right
                                    // of the adjacent one, at its centre plus both half widths and
                                    // the padding.
                                    tempPosition.x = adjacent.GetComponent<Collider>().bounds.center.x
                                        + GetScaleOneExtent(m_ScrollItemController.ItemContainers[itemContainerIndex].GetComponent<Collider>(), (eAxis.Axis_X))
                                        + GetScaleOneExtent(adjacent.GetComponent<Collider>(), (eAxis.Axis_X))
                                        + m_ScrollItemController.PaddingPerItem + spaceBetween;
                                    m_ScrollItemController.ItemContainers[itemContainerIndex].transform.position = tempPosition;
                                    m_ScrollItemController.ScrollItemContainersOffset[itemContainerIndex].x = tempPosition.x - positionOffset.x;
                                }
                                tempPosition = m_ScrollItemController.ItemContainers[itemContainerIndex].transform.localPosition;
                                tempPosition.y = m_ScrollItemController.ItemContainers[itemContainerIndex].transform.position.y - m_ScrollItemController.ItemContainers[itemContainerIndex].GetComponent<Collider>().bounds.center.y;
                                tempPosition.y += containerAdjustment;
                                m_ScrollItemController.ItemContainers[itemContainerIndex].transform.localPosition = tempPosition;
                            }
                            // The recycled container is now the far end; the new top is the one
                            // after it in the controller's ring order, from GetNextIndex.
                            m_BottomIndex = itemContainerIndex;
                            m_TopIndex = m_ScrollItemController.GetNextIndex(itemContainerIndex);
                        }
                    }
                }
                else //get position
                {
                    // Downwards uses the end edge: the container is past it when below
                    // EndClippingPoint minus half its height (vertical) or beyond it plus half its
                    // width (horizontal).
                    float clippingPoint = m_ScrollItemController.EndClippingPoint.position.y
                        - (GetScaleOneExtent(m_ScrollItemController.ItemContainers[itemContainerIndex].GetComponent<Collider>(), (eAxis.Axis_Y)));
                    
                    float clippingPointReverse = m_ScrollItemController.EndClippingPoint.position.x
                        + (GetScaleOneExtent(m_ScrollItemController.ItemContainers[itemContainerIndex].GetComponent<Collider>(), (eAxis.Axis_X)));
                    
                    float checkedValue = m_ScrollItemController.IsVertical ? clippingPoint : clippingPointReverse;

                    // Check if it is scrolling down (position.y is less than clipping point Y-axis when scrolling vertically) (position.x is more than clipping point X-axis when scrolling horizontally)
                    if ((m_ScrollItemController.IsVertical && tempPosition.y < checkedValue) || (!m_ScrollItemController.IsVertical && tempPosition.x > checkedValue))
                    {
                        spaceBetween = DEFAULT_Y_POSITION;
                        int previousDataIndex = m_ScrollItemController.GetPreviousDataIndex(m_ScrollItemController.ScrollItemReferenceIndex[m_TopIndex]);

                        // In a non-looping list the previous data index must be smaller than the
                        // top container's, so recycling stops at the start of the data.
                        if (m_ScrollItemController.IsLoopable || previousDataIndex < m_ScrollItemController.ScrollItemReferenceIndex[m_TopIndex])
                        {
                            m_ScrollItemController.ScrollItemReferenceIndex[itemContainerIndex] = previousDataIndex;
                            m_ScrollItemController.UpdateContainerImage(m_ScrollItemController.ScrollItemReferenceIndex[itemContainerIndex]);
                            float containerAdjustment = m_ScrollItemController.GetScrollItemContainerAdjustment(m_ScrollItemController.ItemContainers[itemContainerIndex]);
                            adjacent = m_ScrollItemController.ItemContainers[m_TopIndex];
                            if (m_ScrollItemController.IsVertical)
                            {
                                if (adjacent != null)
                                {
                                    spaceBetween = m_ScrollItemController.ItemContainers[itemContainerIndex].transform.position.y - m_ScrollItemController.ItemContainers[itemContainerIndex].GetComponent<Collider>().bounds.center.y;
                                    // Placed above the adjacent top container, at its centre plus
                                    // both half heights and the padding, plus the pivot offset.
                                    tempPosition.y = adjacent.GetComponent<Collider>().bounds.center.y
                                        + GetScaleOneExtent(m_ScrollItemController.ItemContainers[itemContainerIndex].GetComponent<Collider>(), (eAxis.Axis_Y))
                                        + GetScaleOneExtent(adjacent.GetComponent<Collider>(), (eAxis.Axis_Y))
                                        + m_ScrollItemController.PaddingPerItem + spaceBetween;
                                    // Offset and position are written in the opposite order from
                                    // the upwards branch; both read the same tempPosition, so the
                                    // order has no effect.
                                    m_ScrollItemController.ScrollItemContainersOffset[itemContainerIndex].y = tempPosition.y - positionOffset.y;
                                    m_ScrollItemController.ItemContainers[itemContainerIndex].transform.position = tempPosition;
                                }
                                tempPosition = m_ScrollItemController.ItemContainers[itemContainerIndex].transform.localPosition;
                                tempPosition.x = m_ScrollItemController.ItemContainers[itemContainerIndex].transform.position.x - m_ScrollItemController.ItemContainers[itemContainerIndex].GetComponent<Collider>().bounds.center.x;
                                tempPosition.x += containerAdjustment;
                                m_ScrollItemController.ItemContainers[itemContainerIndex].transform.localPosition = tempPosition;
                            }
                            else
                            {
                                if (adjacent != null)
                                {
                                    spaceBetween = m_ScrollItemController.ItemContainers[itemContainerIndex].transform.position.x - m_ScrollItemController.ItemContainers[itemContainerIndex].GetComponent<Collider>().bounds.center.x;
                                    // Horizontal: placed left of the adjacent container, at its
                                    // centre minus both half widths and the padding.
                                    tempPosition.x = adjacent.GetComponent<Collider>().bounds.center.x
                                        - GetScaleOneExtent(m_ScrollItemController.ItemContainers[itemContainerIndex].GetComponent<Collider>(), (eAxis.Axis_X))
                                            - GetScaleOneExtent(adjacent.GetComponent<Collider>(), (eAxis.Axis_X))
                                            - m_ScrollItemController.PaddingPerItem + spaceBetween;
                                    m_ScrollItemController.ScrollItemContainersOffset[itemContainerIndex].x = tempPosition.x - positionOffset.x;
                                    m_ScrollItemController.ItemContainers[itemContainerIndex].transform.position = tempPosition;
                                }
                                tempPosition = m_ScrollItemController.ItemContainers[itemContainerIndex].transform.localPosition;
                                tempPosition.y = m_ScrollItemController.ItemContainers[itemContainerIndex].transform.position.y - m_ScrollItemController.ItemContainers[itemContainerIndex].GetComponent<Collider>().bounds.center.y;
                                tempPosition.y += containerAdjustment;
                                m_ScrollItemController.ItemContainers[itemContainerIndex].transform.localPosition = tempPosition;
                            }
                            // Mirror of the upwards update: the recycled container becomes the top
                            // and the bottom is the one before it, from GetPreviousIndex.
                            m_TopIndex = itemContainerIndex;
                            m_BottomIndex = m_ScrollItemController.GetPreviousIndex(itemContainerIndex);
                        }
                    }
                }
            }
        }
    }

    protected override void MoveItemContainersByPositionOffset(Vector3 positionOffset)
    {
        // The base moves containers first; MoveContainers must follow because scale and lowering
        // are computed from the new positions.
        base.MoveItemContainersByPositionOffset(positionOffset);

        MoveContainers();
    }

    protected override bool CanMove(Vector3 positionOffset, bool upwards)
    {
        // Looping lists can always move; these checks apply only when a non-looping list shows its
        // first or last data item at the leading end.
        if (!m_ScrollItemController.IsLoopable)
        {
            float pivotOffset = 0.0f;
            float delta = 0.0f;
            GameObject sampleContainer = null;

            // The bottom container shows the last item of ScrollData.m_ComponentList. delta is how
            // far its pivot is past the rest position EndClippingPoint + half height + padding +
            // pivot offset: with the edge at y -300, half height 50, padding 10, pivot offset 0
            // and the container at y -230, the rest position is -240 and delta 10, so the
            // overshoot goes to OffsetContainers and movement is refused.
            if (upwards && m_ScrollItemController.ScrollItemReferenceIndex[m_BottomIndex] == m_ScrollItemController.ScrollData.m_ComponentList.Count - 1)
            {
                sampleContainer = m_ScrollItemController.ItemContainers[m_BottomIndex];
                if (m_ScrollItemController.IsVertical)
                {
                    pivotOffset = sampleContainer.transform.position.y - sampleContainer.GetComponent<Collider>().bounds.center.y;
                    delta = sampleContainer.transform.position.y - (m_ScrollItemController.EndClippingPoint.position.y 
                        + (GetScaleOneExtent(sampleContainer.GetComponent<Collider>(), (eAxis.Axis_Y)))
                        + m_ScrollItemController.PaddingPerItem + pivotOffset);
                    if (delta >= 0.0f)
                    {
                        OffsetContainers(delta, positionOffset);
                        return false;
                    }
                }
                else
                {
                    // Horizontal rest position lies half a width and the padding before
                    // EndClippingPoint on X; the stop triggers at a zero or negative delta.
                    pivotOffset = sampleContainer.transform.position.x - sampleContainer.GetComponent<Collider>().bounds.center.x;
                    delta = sampleContainer.transform.position.x - (m_ScrollItemController.EndClippingPoint.position.x
                        - (GetScaleOneExtent(sampleContainer.GetComponent<Collider>(), (eAxis.Axis_X)))
                        - m_ScrollItemController.PaddingPerItem + pivotOffset);
                    if (delta <= 0.0f)
                    {
                        OffsetContainers(delta, positionOffset);
                        return false;
                    }
                }
            }
            // The top container shows data index 0; checked against BeginClippingPoint the same
            // way with the signs reversed.
            if (!upwards && m_ScrollItemController.ScrollItemReferenceIndex[m_TopIndex] == 0)
            {
                sampleContainer = m_ScrollItemController.ItemContainers[m_TopIndex];
                if (m_ScrollItemController.IsVertical)
                {
                    pivotOffset = sampleContainer.transform.position.y - sampleContainer.GetComponent<Collider>().bounds.center.y;
                    delta = sampleContainer.transform.position.y - (m_ScrollItemController.BeginClippingPoint.position.y
                        - (GetScaleOneExtent(sampleContainer.GetComponent<Collider>(), (eAxis.Axis_Y)))
                        - m_ScrollItemController.PaddingPerItem + pivotOffset);
                    if (delta <= 0.0f)
                    {
                        OffsetContainers(delta, positionOffset);
                        return false;
                    }
                }
                else
                {
                    pivotOffset = sampleContainer.transform.position.x - sampleContainer.GetComponent<Collider>().bounds.center.x;
                    delta = sampleContainer.transform.position.x - (m_ScrollItemController.BeginClippingPoint.position.x
                        + (GetScaleOneExtent(sampleContainer.GetComponent<Collider>(), (eAxis.Axis_X)))
                        + m_ScrollItemController.PaddingPerItem + pivotOffset);
                    if (delta >= 0.0f)
                    {
                        OffsetContainers(delta, positionOffset);
                        return false;
                    }
                }
            }

        }

        // Reached for looping lists, when no end item is shown, or while the end container is
        // still short of its rest position.
        return true;
    }

    /// <summary>
    /// This function handle scaling and translating the containers
    /// </summary>
    private void MoveContainers()
    {
        float finalYPos;
        float finalXScale, finalYScale;
        float ratio;

        // Reference point is BeginClippingPoint's position with X replaced by the carousel limit;
        // only distance.x is used below, so it must be non-zero.
        Vector3 tempPos = m_ScrollItemController.BeginClippingPoint.transform.position;
        if (m_CarouselLimitX == 0)
        {
            m_CarouselLimitX = m_ScrollItemController.BeginClippingPoint.transform.position.x;
        }
        tempPos.x = m_CarouselLimitX;

        Vector3 distance = m_ScrollItemController.CenterPoint.transform.position - tempPos;
        
        for (int i = 0; i < m_ScrollItemController.ItemContainers.Count; i++)
        {
            if (m_ScrollItemController.ItemContainers[i] != null)
            {
                // Normalized horizontal distance |dx / distance.x| from the centre is eased and
                // inverted into ratio; only X counts, even for a vertical scroller.
                Vector3 currentDistance = m_ScrollItemController.ItemContainers[i].transform.position - m_ScrollItemController.CenterPoint.transform.position;
                ratio = 1.0f - InterpolationAnimation.GetInterpolationRatio(INTERPOLATION_START_VALUE, INTERPOLATION_END_VALUE, (Mathf.Abs(currentDistance.x / distance.x)), InterpolationAnimation.EaseInOutType.Cubique);
                // Mathf.Lerp clamps ratio to 0..1: ratio 1 gives local Y 0 and scale 1, ratio 0
                // gives local Y -125 and scale 0.75.
                finalYPos = Mathf.Lerp(FINAL_Y_POSITION, DEFAULT_Y_POSITION, ratio);

                finalYScale = finalXScale = Mathf.Lerp(DOWN_SCALE, DEFAULT_SCALE, ratio);
                // Z scale stays 1 and only local Y is overwritten, so X and Z placement from
                // SwitchItemContainers is kept.
                m_ScrollItemController.ItemContainers[i].transform.localScale = new Vector3(finalXScale, finalYScale, DEFAULT_SCALE);
                m_ScrollItemController.ItemContainers[i].transform.localPosition = new Vector3(m_ScrollItemController.ItemContainers[i].transform.localPosition.x, finalYPos, m_ScrollItemController.ItemContainers[i].transform.localPosition.z);
            }
        }
    }

    /// <summary>
    /// Half the BoxCollider's local size on the chosen axis; size ignores localScale, so the shrink
    /// from MoveContainers does not alter spacing. A collider that is not a BoxCollider makes the
    /// cast null and the size read throws.
    /// </summary>
    private float GetScaleOneExtent(Collider itemCollider, eAxis axis)
    {
        BoxCollider boxCollider = (itemCollider as BoxCollider);

        return (axis == (eAxis.Axis_X)) ? boxCollider.size.x / 2 : boxCollider.size.y / 2;
    }
}
