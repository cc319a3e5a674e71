/*
 * Spreads a list of line bubbles vertically between two anchors every frame, and runs staggered
 * show and pop sequences on them. Initialize wires only the last bubble's shown and popped
 * delegates to this line's handlers, which forward to delegates set through write-only properties.
 * The last bubble has the largest delay, so its completion is reported as the whole line's.
 */
using UnityEngine;
using System.Collections.Generic;

public class RequestBubbleLine : MonoBehaviour {

	//const
	const float TIME_BETWEEM_BUBBLE_POPS = 0.1f;
	const float TIME_BETWEEN_BUBBLE_SHOW = 0.2f;
	/// <summary>
	/// Fraction of the anchor span left empty at the top.
	/// </summary>
	const float LINE_OFFSET_FACTOR = 0.15f;
	/// <summary>
	/// Each later bubble is placed slightly nearer in z so it draws over the one below.
	/// </summary>
	const float BUBBLE_Z_OFFSET = -0.01f;

	//delegates and events
	public delegate void OnAllLineBubblesPopped();
	public delegate void OnAllLineBubblesShown();
	OnAllLineBubblesPopped m_OnAllLineBubblesPopped;
	OnAllLineBubblesShown m_OnAllLineBubblesShown;
	
	[SerializeField][Header("Bubbles")]
	Transform m_TopAnchor;

	[SerializeField]
	Transform m_BottomAnchor;

	[SerializeField][Header("Bubbles \tNOTE: First bubble in list is bottom bubble")]
	List<LineBubble> m_LineBubbles = new List<LineBubble>();

	public OnAllLineBubblesPopped OnAllLineBubblesPoppedDelegate
	{
		set{m_OnAllLineBubblesPopped = value;}
	}

	public OnAllLineBubblesShown OnAllLineBubblesShownDelegate
	{
		set{m_OnAllLineBubblesShown = value;}
	}

	public void Update()
	{
		SetBubblesSpacing();
	}

	//public methods
	public void Initialize()
	{
		for(int i = 0; i < m_LineBubbles.Count; i++)
		{
			// Only the last bubble reports completion, and Initialize must run before a sequence
			// for those reports to reach this line.
			if (i == m_LineBubbles.Count - 1)
			{
				m_LineBubbles[i].OnLineBubbleShownDelegate = new LineBubble.OnLineBubbleShown(OnLineBubblesDoneShowing);
				m_LineBubbles[i].OnLineBubblePoppedDelegate = new LineBubble.OnLineBubblePopped(OnLineBubblesDonePopping);
			}

			m_LineBubbles[i].Initialize();
		}
	}

	public void StartShowSequence()
	{
		for(int i = 0; i < m_LineBubbles.Count; i++)
		{
			m_LineBubbles[i].Show(i * TIME_BETWEEN_BUBBLE_SHOW);
		}
	}

	public void PopBubbles()
	{
		for(int i = 0; i < m_LineBubbles.Count; i++)
		{
			m_LineBubbles[i].Pop((i * TIME_BETWEEM_BUBBLE_POPS));
		}
	}

	//private methods
	void OnLineBubblesDoneShowing()
	{
		if (m_OnAllLineBubblesShown != null)
		{
			m_OnAllLineBubblesShown();
		}
	}

	void OnLineBubblesDonePopping()
	{
		if (m_OnAllLineBubblesPopped != null)
		{
			m_OnAllLineBubblesPopped();
		}
	}

	void SetBubblesSpacing()
	{
		if (m_TopAnchor != null && m_BottomAnchor != null)
		{
			// Example: top at y 10 and bottom at y 0 give a span of 10, less 1.5, leaving 8.5.
			// Three bubbles land at y 0, 4.25 and 8.5. Max(Count-1, 1) keeps a single bubble at
			// the bottom instead of dividing by zero.
			float topToBottomDistance = (m_TopAnchor.position.y - m_BottomAnchor.position.y);

			float lineOffsetDistance = topToBottomDistance * LINE_OFFSET_FACTOR;
			
			topToBottomDistance -= lineOffsetDistance;
			
			for(int i = 0; i < m_LineBubbles.Count; i++)
			{
				m_LineBubbles[i].transform.position = new Vector3(m_LineBubbles[i].transform.position.x, 
				                                                  m_BottomAnchor.position.y + (topToBottomDistance * i / Mathf.Max(m_LineBubbles.Count - 1, 1)), 
				                                                  m_LineBubbles[i].transform.position.z);

				// The world y is set first, then the local z is overwritten with the index-based
				// offset.
				m_LineBubbles[i].transform.localPosition = new Vector3(m_LineBubbles[i].transform.localPosition.x, m_LineBubbles[i].transform.localPosition.y, i * BUBBLE_Z_OFFSET);
			}
		}
	}
}
