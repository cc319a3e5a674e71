/*
 * Slides a UI panel between closed, opened and hidden local positions with an eased interpolation.
 * The OPENING, CLOSING and HIDDING states mark a slide in progress. Open, Close, Hide, Toggle and
 * taps on the open button or touch blocker all go through TogglePanel. TogglePanel ignores
 * requests during a slide, runs the pre-open or pre-hide hook, shows the touch blocker and
 * disables the other buttons. The animation callbacks set the final state and notify observers
 * with it. Opening and closing also re-enable the buttons, and closing calls OnPostClose.
 */
using UnityEngine;

public class SidePanel : SubjectObserver
{
	#region Constants
	protected const float DEFAULT_TRANSITION_TIME = 0.4f;
	#endregion
	
	#region State
	public enum eState
	{
		OPENING,
		OPENED,
		CLOSING,
		CLOSED,
		HIDDING,
		HIDDEN
	}
	
	protected eState m_State = eState.CLOSED;
	public eState State { get { return m_State; } }
	#endregion

	#region Inspector Members
	[SerializeField]
	protected UIButton m_OpenButton;

	[SerializeField]
	protected UIButton m_TouchBlocker;

	[SerializeField]
	protected Vector2 m_ClosedPosition = Vector2.zero;

	[SerializeField]
	protected Vector2 m_OpenedPosition = Vector2.zero;

	[SerializeField]
	protected Vector3 m_HiddenPosition = Vector3.zero;

	[SerializeField]
	protected float m_TransitionDuration = DEFAULT_TRANSITION_TIME;

	/// <summary>
	/// The duration is read when a slide starts, so a change affects only later slides.
	/// </summary>
	public float CurrentTransitionDuration { get {return m_TransitionDuration;} set {m_TransitionDuration = value;} }
	#endregion

	#region Members
	protected InterpolationAnimation m_Animation;
	#endregion

	#region Delegates and Events
	#endregion
	
	#region Mono
	public virtual void Awake()
	{
		if(m_TouchBlocker != null)
		{
            m_TouchBlocker.gameObject.SetActive(false);
		}
	}
	#endregion
	
	#region ISubject
	public override void OnNotify (ISubject subject, object args)
	{
		base.OnNotify (subject, args);

		if(m_OpenButton != null && m_OpenButton.IsFired(subject, args) ||
		    m_TouchBlocker != null && m_TouchBlocker.IsFired(subject,args))
		{
			// Any state other than CLOSED, including HIDDEN, requests CLOSED; TogglePanel drops
			// the request during a slide.
			TogglePanel(m_State == eState.CLOSED ? eState.OPENED : eState.CLOSED);
		}
	}
	#endregion
	
	#region Panel State
	public virtual void Open()
	{
		if(m_State != eState.OPENED)
		{
			// Overwriting the state lets Open interrupt a running slide: TogglePanel's in-progress
			// guard passes and the running animation is replaced.
			m_State = eState.CLOSED;
			TogglePanel(eState.OPENED);
		}
	}
	
	public virtual void Close()
	{
		if(m_State != eState.CLOSED)
		{
			// As in Open, this lets Close interrupt a slide that is still running.
			m_State = eState.OPENED;
			TogglePanel(eState.CLOSED);
		}		
	}

	public void Hide()
	{
		if(m_State != eState.HIDDEN)
		{
			// Hide likewise interrupts any slide and goes through OnPreHide rather than OnPreOpen.
			m_State = eState.CLOSED;
			TogglePanel(eState.HIDDEN);
		}		
	}
	
	public void Toggle()
	{
		// Toggle does not overwrite the state, so it is ignored during a slide, and from HIDDEN it
		// requests CLOSED.
		TogglePanel(m_State == eState.CLOSED ? eState.OPENED : eState.CLOSED);
	}

	public void EnableButtons(bool enabled)
	{
		foreach(Subject subject in m_SubjectsList)
		{
			// Subjects without a Collider are left untouched.
			if(subject.GetComponent<Collider>() != null)
			{
				if(subject == m_TouchBlocker)
				{
					// The touch blocker always takes touches: during a slide it holds them from
					// the other buttons, and once the panel is open a tap on it closes the panel.
					subject.GetComponent<Collider>().enabled = true;
				}
				else
				{
					subject.GetComponent<Collider>().enabled = enabled;
				}
			}
		}
	}
	#endregion
	
	#region Open and Close
	protected virtual void OnPreOpen()
	{
		//to be implemented by the children
	}
	
	protected virtual void OnPostClose()
	{
		//to be implemented by the children
	}

	protected virtual void OnPreHide()
	{
		//to be implemented by the children
	}
	#endregion
	
	#region Toggle the Panel
	protected virtual void TogglePanel(eState toState)
	{
		// Callers that must interrupt a slide overwrite m_State first, as Open, Close and Hide do.
		if(m_State == eState.CLOSING || m_State == eState.OPENING || m_State == eState.HIDDING)
		{
			return;
		}
		
		if(m_Animation != null)
		{
			// Only one animation object exists at a time; the previous one is destroyed even if it
			// has not finished.
			DestroyImmediate(m_Animation.gameObject);	
			m_Animation = null;
		}
		
		// Only x and y are replaced; z, rotation and scale are passed through unchanged.
		Vector3 targetPosition = transform.localPosition;
		
		switch(toState)
		{
		case eState.OPENED:
			m_State = eState.OPENING;
			// A close has no pre hook; its cleanup, OnPostClose, runs when the close animation
			// ends.
			OnPreOpen();
			targetPosition.x = m_OpenedPosition.x;
			targetPosition.y = m_OpenedPosition.y;
			m_Animation = InterpolationAnimation.InterpolateObject(gameObject, targetPosition, transform.localEulerAngles, transform.localScale, m_TransitionDuration, InterpolationAnimation.EaseInOutType.Quad, OpenAnimationEnded,true);
			break;
		case eState.CLOSED:
			m_State = eState.CLOSING;
			targetPosition.x = m_ClosedPosition.x;
			targetPosition.y = m_ClosedPosition.y;
			m_Animation = InterpolationAnimation.InterpolateObject(gameObject, targetPosition, transform.localEulerAngles, transform.localScale, m_TransitionDuration, InterpolationAnimation.EaseInOutType.Quad, CloseAnimationEnded,true);
			break;
		case eState.HIDDEN:
			m_State = eState.HIDDING;
			OnPreHide();
			targetPosition.x = m_HiddenPosition.x;
			targetPosition.y = m_HiddenPosition.y;
			m_Animation = InterpolationAnimation.InterpolateObject(gameObject, targetPosition, transform.localEulerAngles, transform.localScale, m_TransitionDuration, InterpolationAnimation.EaseInOutType.Quad, HideAnimationEnded,true);
			break;
		}
		
		// A toState other than OPENED, CLOSED or HIDDEN matches no case, leaves the state
		// unchanged and skips this block.
		if(m_Animation != null)
		{
			if(m_TouchBlocker != null)
			{
                m_TouchBlocker.gameObject.SetActive(true);
			}
			
			// During the slide only the touch blocker's collider stays enabled.
			EnableButtons(false);
			m_Animation._IsLocal = true;
			m_Animation.StartAnimation();
		}
	}

	protected virtual void OpenAnimationEnded(GameObject animatedObj)
	{
		m_State = eState.OPENED;
		NotifyObservers(m_State);
		EnableButtons(true);
	}
	
	protected virtual void CloseAnimationEnded(GameObject animatedObj)
	{
		if(m_TouchBlocker != null)
		{
            // After an open the blocker stays active; it is hidden again only once the panel is
            // closed or hidden.
            m_TouchBlocker.gameObject.SetActive(false);
		}
		
		EnableButtons(true);
		m_State = eState.CLOSED;
		NotifyObservers(m_State);
		OnPostClose();
	}

	protected virtual void HideAnimationEnded(GameObject animatedObj)
	{
		if(m_TouchBlocker != null)
		{
            m_TouchBlocker.gameObject.SetActive(false);
		}
		
		// Buttons are not re-enabled after hiding, so they stay disabled until a later open or
		// close completes.
		m_State = eState.HIDDEN;
		NotifyObservers(m_State);
	}
	#endregion
}
