/*
 * Extends the scroll item controller with a bounce played after a snap, and resets scales before
 * containers are laid out. BounceItems starts one iTween move per listed item, pushing it along
 * local x by a random amount signed by the scroll direction. Each move calls back
 * OnFirstBounceDone with that item's index, which starts a second move back to local zero.
 */
using System.Collections;
using UnityEngine;

public class MainMenuScrollItemController : ScrollItemController
{
	/// <summary>
	/// Bounce distance range, in local x units. BOUNCE_SPEED is an iTween speed, so each leg's
	/// duration grows with its distance.
	/// </summary>
	private const float BOUNCE_OFFSET_MIN = 15.0f;
	private const float BOUNCE_OFFSET_MAX = 25.0f;
	private const float BOUNCE_SPEED = 150.0f;

	#region Serialized Variables
	[SerializeField]
	private ScrollTouchController m_ScrollTouchController;
	#endregion
	public ScrollTouchController ScrollTouchController{ get { return m_ScrollTouchController; } }

	public override void InitContainers(int startItemIndex, bool isSnapping)
	{
		// Scales are reset on the container objects and on each listed item's displayed object
		// before the base lays them out, so no earlier scale change carries into the new layout.
		foreach(GameObject item in m_ItemContainers)
		{
			item.transform.localScale = Vector3.one;
		}

		if(m_ScrollData != null && m_ScrollData.m_ComponentList.Count > 0)
		{
			foreach(ScrollDataItem dataItem in m_ScrollData.m_ComponentList)
			{
				if(dataItem.m_ToBeDisplayed != null)
				{
					dataItem.m_ToBeDisplayed.transform.localScale = Vector3.one;
				}
			}
		}

		base.InitContainers(startItemIndex, isSnapping);
	}

	public void BounceItems()
	{
		for(int i = 0; i < ScrollData.ComponentList.Count; ++i)
		{
			// Example: a roll of 20 with ScrollDirection -1 gives -20, moving the item 20 units
			// left of its current local position.
			float bounceOffset = UnityEngine.Random.Range(BOUNCE_OFFSET_MIN, BOUNCE_OFFSET_MAX) * m_ScrollBehaviour.ScrollDirection;

			Hashtable hash = new Hashtable();
			// The same per-index name is used again by the return move in OnFirstBounceDone.
			hash.Add("name", "ScrollDataItem" + i);
			hash.Add("position", ScrollData.ComponentList[i].m_ToBeDisplayed.transform.localPosition + new Vector3(bounceOffset, 0.0f, 0.0f));
			hash.Add("islocal", true);
			hash.Add("speed", BOUNCE_SPEED);
			// The callback is sent to this object once per item with the item's index, so each
			// item returns when its own bounce completes.
			hash.Add("oncomplete", "OnFirstBounceDone");
			hash.Add("oncompleteparams", i);
			hash.Add("oncompletetarget", gameObject);
			hash.Add("yieldatstart", false);
			hash.Add("easetype", iTween.EaseType.easeOutQuad);

			iTween.MoveTo(ScrollData.ComponentList[i].m_ToBeDisplayed, hash);
		}
	}

	/// <summary>
	/// Second leg of the bounce. It sets no oncomplete, so the chain for item i ends here, and
	/// index i must still be valid in ComponentList when it runs.
	/// </summary>
	private void OnFirstBounceDone(int i)
	{
		Hashtable hash = new Hashtable();
		hash.Add("name", "ScrollDataItem" + i);
		// Returns the item to its local origin, so items are assumed to rest at local zero.
		hash.Add("position", Vector3.zero);
		hash.Add("islocal", true);
		hash.Add("speed", BOUNCE_SPEED);
		hash.Add("yieldatstart", false);
		hash.Add("easetype", iTween.EaseType.easeOutQuad);

		iTween.MoveTo(ScrollData.ComponentList[i].m_ToBeDisplayed, hash);
	}
}
