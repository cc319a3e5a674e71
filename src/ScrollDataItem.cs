using System.Collections;
using UnityEngine;

/// <summary>
/// One item of a ScrollData. Its display (m_ToBeDisplayed, or the item's own GameObject when none
/// is set) is moved into the item container that shows it. An item can be highlighted and can
/// pulse (its display grows and shrinks back).
/// </summary>
public class ScrollDataItem : MonoBehaviour
{
	#region Consts
	protected const float PULSE_DURATION = 0.5f;
	protected const float PULSE_SCALE = 1.2f;
	#endregion

	#region Serialized Fields
	[SerializeField]
	public string m_ItemId = string.Empty;

	/// <summary>
	/// The object shown in the item container.
	/// </summary>
	[SerializeField]
	public GameObject m_ToBeDisplayed;

	/// <summary>
	/// Optional object shown only while the item is highlighted.
	/// </summary>
	[SerializeField]
	protected GameObject m_HighlightObject;
	#endregion

	#region Members
	protected bool m_ItemIsHighlighted = false;
	protected bool m_IsPulsing = false;
	protected bool m_PulseLoops = false;
	protected bool m_StopAfterPulse = false;
	protected float m_PulseTime = 0f;
	protected int m_PulseRun = 0;
	protected Vector3 m_PulseBaseScale = Vector3.one;
	#endregion

	#region Properties
	public string ItemId
	{
		get { return m_ItemId; }
		set { m_ItemId = value; }
	}

	public bool ItemIsHighlighted
	{
		get { return m_ItemIsHighlighted; }
		set
		{
			m_ItemIsHighlighted = value;
			if (m_HighlightObject != null)
			{
				m_HighlightObject.SetActive(value);
			}
		}
	}

	/// <summary>
	/// The object a container shows: m_ToBeDisplayed, else this item's own GameObject.
	/// </summary>
	public GameObject DisplayObject
	{
		get { return (m_ToBeDisplayed != null) ? m_ToBeDisplayed : gameObject; }
	}
	#endregion

	#region Data
	/// <summary>
	/// Sets the item up from the tray data, for an item built without a prefab.
	/// </summary>
	public virtual void LoadData(StepScrollData.ScrollItemData itemData)
	{
		m_ItemId = itemData.m_ItemId;
	}
	#endregion

	#region Pulse
	/// <summary>
	/// Pulses until StopPulse.
	/// </summary>
	public virtual void StartPulse()
	{
		BeginPulse(true);
	}

	/// <summary>
	/// Pulses once.
	/// </summary>
	public virtual void PulseOnce()
	{
		BeginPulse(false);
	}

	/// <summary>
	/// Stops pulsing: at once (the display goes back to its scale), or at the end of the pulse
	/// under way.
	/// </summary>
	public virtual void StopPulse(bool immediate = true)
	{
		if (!m_IsPulsing)
		{
			return;
		}
		if (immediate)
		{
			EndPulse();
		}
		else
		{
			m_StopAfterPulse = true;
		}
	}

	protected void BeginPulse(bool loops)
	{
		if (!m_IsPulsing)
		{
			m_PulseBaseScale = DisplayObject.transform.localScale;
			m_PulseTime = 0f;
			m_IsPulsing = true;
			StartCoroutine(PulseRoutine(++m_PulseRun));
		}
		m_PulseLoops = loops;
		m_StopAfterPulse = false;
	}

	protected void EndPulse()
	{
		m_IsPulsing = false;
		m_StopAfterPulse = false;
		DisplayObject.transform.localScale = m_PulseBaseScale;
	}

	/// <summary>
	/// Runs once a frame while pulsing; the display grows to PULSE_SCALE halfway through a pulse
	/// and is back to its base scale at the end.
	/// </summary>
	protected IEnumerator PulseRoutine(int run)
	{
		while (m_IsPulsing)
		{
			yield return null;
			// A pulse stopped and started again runs in a newer routine.
			if (!m_IsPulsing || run != m_PulseRun)
			{
				yield break;
			}

			m_PulseTime += Time.deltaTime;
			if (m_PulseTime >= PULSE_DURATION)
			{
				if (!m_PulseLoops || m_StopAfterPulse)
				{
					EndPulse();
					yield break;
				}
				m_PulseTime -= PULSE_DURATION;
			}

			float ratio = Mathf.Sin((m_PulseTime / PULSE_DURATION) * Mathf.PI);
			DisplayObject.transform.localScale = m_PulseBaseScale * Mathf.Lerp(1f, PULSE_SCALE, ratio);
		}
	}
	#endregion
}
