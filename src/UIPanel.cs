using UnityEngine;

/// <summary>
/// A panel that slides between its shown place (where it sits in the scene) and a hidden place
/// (the shown place plus m_HiddenOffset, in local space). Show and Hide slide it, or move it at
/// once, and report the end of the move through PanelAnimationComplete with whether the panel is
/// now hidden.
/// </summary>
public class UIPanel : MonoBehaviour
{
	#region Types
	public delegate void PanelAnimationCompleteDelegate(bool isHidden);

	public enum ePanelState
	{
		SHOWN,
		HIDING,
		HIDDEN,
		SHOWING
	}
	#endregion

	#region Inspector Members
	/// <summary>
	/// When set, the panel starts at its hidden place.
	/// </summary>
	public bool m_HideOnStart = false;

	[SerializeField]
	protected Vector3 m_HiddenOffset = new Vector3(0f, -400f, 0f);

	[SerializeField]
	protected float m_AnimationDuration = 0.3f;

	[SerializeField]
	protected InterpolationAnimation.EaseInOutType m_EaseType = InterpolationAnimation.EaseInOutType.Quad;
	#endregion

	#region Members
	/// <summary>
	/// Told when a Show or Hide that asked to notify has finished.
	/// </summary>
	public PanelAnimationCompleteDelegate PanelAnimationComplete;

	protected ePanelState m_State = ePanelState.SHOWN;
	protected Vector3 m_ShownPosition;
	protected bool m_IsPlaced = false;
	protected bool m_NotifyOnComplete = false;
	protected InterpolationAnimation m_Animation;
	#endregion

	#region Properties
	/// <summary>
	/// True once the panel sits at its hidden place; false while it moves.
	/// </summary>
	public bool IsHidden { get { PlacePanel(); return m_State == ePanelState.HIDDEN; } }
	#endregion

	#region Mono
	protected virtual void Awake()
	{
		PlacePanel();
	}

	protected virtual void OnDestroy()
	{
		if (m_Animation != null)
		{
			m_Animation.StopAnimation();
			m_Animation = null;
		}
	}
	#endregion

	#region Show and Hide
	/// <summary>
	/// Brings the panel to its shown place, sliding when animate is set.
	/// </summary>
	public void Show(bool animate = true, bool notify = true)
	{
		MoveTo(false, animate ? m_AnimationDuration : 0f, notify);
	}

	/// <summary>
	/// Takes the panel to its hidden place, sliding when animate is set.
	/// </summary>
	public void Hide(bool animate = true, bool notify = true)
	{
		MoveTo(true, animate ? m_AnimationDuration : 0f, notify);
	}

	/// <summary>
	/// Takes the panel to its hidden place over the given time (at once for zero).
	/// </summary>
	public void Hide(float duration, bool notify)
	{
		MoveTo(true, duration, notify);
	}
	#endregion

	#region Helpers
	/// <summary>
	/// Takes the shown place from the scene and applies hide-on-start, once.
	/// </summary>
	protected void PlacePanel()
	{
		if (m_IsPlaced)
		{
			return;
		}
		m_IsPlaced = true;
		m_ShownPosition = transform.localPosition;

		if (m_HideOnStart)
		{
			transform.localPosition = m_ShownPosition + m_HiddenOffset;
			m_State = ePanelState.HIDDEN;
		}
	}

	protected void MoveTo(bool hide, float duration, bool notify)
	{
		PlacePanel();

		if (m_Animation != null)
		{
			m_Animation.StopAnimation();
			m_Animation = null;
		}

		Vector3 target = hide ? m_ShownPosition + m_HiddenOffset : m_ShownPosition;
		m_NotifyOnComplete = notify;

		if (duration <= 0f)
		{
			transform.localPosition = target;
			OnMoveComplete(hide);
			return;
		}

		m_State = hide ? ePanelState.HIDING : ePanelState.SHOWING;
		m_Animation = InterpolationAnimation.InterpolateObject(gameObject, target, transform.localEulerAngles, transform.localScale, duration, m_EaseType, OnAnimationComplete);
		m_Animation._IsLocal = true;
		m_Animation.StartAnimation();
	}

	protected void OnAnimationComplete(GameObject animatedObject)
	{
		m_Animation = null;
		OnMoveComplete(m_State == ePanelState.HIDING);
	}

	protected void OnMoveComplete(bool hidden)
	{
		m_State = hidden ? ePanelState.HIDDEN : ePanelState.SHOWN;

		if (m_NotifyOnComplete && PanelAnimationComplete != null)
		{
			PanelAnimationComplete(hidden);
		}
	}
	#endregion
}
