/*
 * Lets a scroll-list item be dragged out while a copy stays in place, and fits the child sprites
 * into the container's own box collider. AdjustBounds scales every non-animated child sprite by
 * the largest sprite-to-collider ratio, then shifts them all so that sprite's center sits on the
 * collider center. During a drag, OnTouchBegan records the local start position, OnTouchMoved
 * leaves a clone there on the first move, and OnTouchEnded snaps the original back and destroys
 * the clone. Highlighted items are not dragged.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[RequireComponent(typeof(TouchableObject))]
[RequireComponent(typeof(BoxCollider))]
public class StaticItemContainer : ItemContainer
{
	/// <summary>
	/// Determines whether an item of this container can be dragged off
	/// </summary>
	public bool	m_IsDraggable;
	/// <summary>
	/// Determines whether the object should adjust its bounds to its child items
	/// </summary>
	public bool m_AdjustScale = true;
	
	private int m_Index;
	public int Index
	{
		get
		{
			return m_Index;
		}
		set 
		{
			m_Index = value;
		}
	}
	
	private List<BudgeSprite>		m_ItemSprites = new List<BudgeSprite>();	
	private BoxCollider				m_ItemCollider;
	
	private Vector3	m_DraggedItemContainerStartPosition = Vector3.zero;
	private GameObject m_DraggedObjectClone;
	
	/// <summary>
	/// Touch component
	/// </summary>
	private TouchableObject m_TouchableObjectComponent;
	
	protected virtual void Awake()
	{			
		// Cached at startup; AdjustBounds queries the children again, so sprites added later are
		// picked up there.
		m_ItemSprites = GetComponentsInChildren<BudgeSprite>().ToList();
		m_ItemCollider = GetComponent<BoxCollider>();
		m_TouchableObjectComponent = GetComponent<TouchableObject>();
	}
	
	protected override void Start()
	{
		base.Start();
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		m_ItemSprites = null;
		m_ItemCollider = null;
		m_DraggedObjectClone = null;
	}
	
	public override void OnNotify(ISubject aSubject, object aArgs)
	{
		base.OnNotify(aSubject, aArgs);
	}
	
	/// <summary>
	/// Adjusts the bounds to it child items. This can be used when a container doesn't hold an 
	/// image background itself. In this way the bounds are included for touch event calculation. 
	/// </summary>
	public virtual void AdjustBounds()
	{
		m_ItemSprites = GetComponentsInChildren<BudgeSprite>().ToList();
        // Animated sprites are neither measured nor moved.
        m_ItemSprites.RemoveAll(x => x is BudgeAnimatedSprite);
		
		Vector2 containerBounds = new Vector2(m_ItemCollider.bounds.size.x, m_ItemCollider.bounds.size.y);
		Vector2 currentBounds;
		float maxDelta = 0;
		Vector3 maxCenterDelta = Vector3.zero;
		
		if(m_ItemSprites.Count > 0)
		{
			foreach(BudgeSprite itemSprite in m_ItemSprites)
			{
				Renderer spriteRenderer = itemSprite.GetComponent<Renderer>();
				
				// Returning here leaves every sprite untouched, because this first loop only
				// measures.
				if(spriteRenderer == null)
				{
					return;	
				}
				
				currentBounds = new Vector2(spriteRenderer.bounds.size.x, spriteRenderer.bounds.size.y);
				
				if(currentBounds == Vector2.zero)
				{
					return;	
				}
				
				// Example: a 4x2 sprite in a 2x2 collider gives deltaX 2 and deltaY 1, so the
				// candidate is 2 and the sprite's scale is later halved to fit.
				float deltaX = currentBounds.x / containerBounds.x;
				float deltaY = currentBounds.y / containerBounds.y;
				float maxCandidate = Mathf.Max(deltaX, deltaY);
				
				if(maxCandidate > maxDelta)
				{
					// Only the offset of the largest sprite is kept, and every sprite is shifted
					// by it.
					maxCenterDelta = spriteRenderer.bounds.center - m_ItemCollider.bounds.center;
					maxDelta = maxCandidate;
				}
			}
			
			// Here maxDelta is positive, because each measured sprite had a non-zero size.
			foreach(BudgeSprite itemSprite in m_ItemSprites)
			{
				if(m_AdjustScale)
				{
					itemSprite.transform.localScale = itemSprite.transform.localScale / maxDelta;
				}
				
				// Z is restored after the shift to keep the sprite's depth order.
				float oldZ = itemSprite.transform.position.z;
				itemSprite.transform.position = itemSprite.transform.position - maxCenterDelta;
				itemSprite.transform.position = new Vector3(
					itemSprite.transform.position.x,
					itemSprite.transform.position.y,
					oldZ); //do not modify z pos
			}
		}
	}
	
	public override bool OnTouchBegan(TouchEvent evt)
	{
		bool retValue = base.OnTouchBegan(evt);
		
		if(retValue)
		{
			// A touch the base class accepted is still refused when there is no data item to
			// check.
			if(m_TouchableComponent == null || ScrollDataItem == null)
			{
				retValue = false;	
			}
			else
			{
				// Dragging is switched off for highlighted items, and the start position is stored
				// so the item can return to it on release.
				m_TouchableObjectComponent.IsDraggable = m_IsDraggable && !ScrollDataItem.ItemIsHighlighted;
				m_DraggedItemContainerStartPosition = transform.localPosition; 
			}
		}
		
		return retValue;
	}
	
	public override void OnTouchMoved(TouchEvent evt)
	{
		base.OnTouchMoved(evt);
		
		// The clone is made only once per drag and stays at the start position while the original
		// follows the touch.
		if(m_IsDraggable && m_DraggedObjectClone == null && !ScrollDataItem.ItemIsHighlighted)
		{
			m_DraggedObjectClone = Object.Instantiate(gameObject);
			m_DraggedObjectClone.transform.parent = transform.parent;
			m_DraggedObjectClone.transform.localPosition = m_DraggedItemContainerStartPosition;
			m_DraggedObjectClone.transform.localEulerAngles = transform.localEulerAngles;
			m_DraggedObjectClone.transform.localScale = transform.localScale;
		}
	}
	
	public override void OnTouchEnded(TouchEvent evt)
	{
		// Highlighted items end the touch here: they are not snapped back and base.OnTouchEnded is
		// not called.
		if(ScrollDataItem.ItemIsHighlighted)
		{
			m_CurrentTouchedPosition = m_AssignedCamera.ScreenToWorldPoint(new Vector3(evt.position.x, evt.position.y, 0));
			m_TouchState = TouchStates.TouchEnd;
			ResetTouchStates();
				
			return;
		}
		
		// The original returns to its start position before the base handles the end of the touch.
		transform.localPosition = m_DraggedItemContainerStartPosition;
		
		if(m_DraggedObjectClone != null)
		{
			Object.Destroy(m_DraggedObjectClone);
			m_DraggedObjectClone = null;
		}
		
		base.OnTouchEnded(evt);
	}
}
