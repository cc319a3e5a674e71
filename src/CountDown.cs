using UnityEngine;

/// <summary>
/// This script is used to visualizes a count down during a minigame, like a fuse about to explode.
/// </summary>
/// <remarks>
/// This class assumes that the containing gameobject is active while a count down is occurring, and is inactive otherwise.
/// However, this requires that you deactivate the containing GameObject manually (i.e. this script does not do it for you).
/// </remarks>
public class CountDown : MonoBehaviour 
{
	///////////////////////////////////////////
	// enums                                 //
	///////////////////////////////////////////
	public enum eCountDownStates
	{
		Init = 0,
		State_3,
		State_2,
		State_1,
		State_GO
	};

    private const string COUNTDOWN_3 = "COUNTDOWN_3";
    private const string COUNTDOWN_2 = "COUNTDOWN_2";
    private const string COUNTDOWN_1 = "COUNTDOWN_1";
    private const string COUNTDOWN_GO = "COUNTDOWN_GO";

	///////////////////////////////////////////
	// delegates                             //
	///////////////////////////////////////////
	public delegate void OnCountDownCompletedDelegate();

	///////////////////////////////////////////
	// protected variables and objects       //
	///////////////////////////////////////////
	[SerializeField]
	protected TextMesh m_CountDownTextMesh = null;
	[SerializeField]
	protected float m_StartTime;

	/// <summary>
	/// StartCountDown always resets this to 3, so the serialized m_StartTime does not drive the
	/// timer.
	/// </summary>
	protected float m_Timer = 3;
	protected bool m_TimerIsStarted = false;
	protected eCountDownStates m_CurrentState = eCountDownStates.Init;

	private OnCountDownCompletedDelegate m_OnCountDownCompleted;
	
	///////////////////////////////////////////
	// public variables and objects          //
	///////////////////////////////////////////
	public OnCountDownCompletedDelegate OnCountDownCompleted
	{
		get { return m_OnCountDownCompleted; }
		set { m_OnCountDownCompleted = value; }
	}

	public eCountDownStates CurrentState
	{
		get { return m_CurrentState; }
	}
	
	public float Timer
	{
		get { return m_Timer; }
	}	
	
	public float TotalTime
	{
		get { return m_StartTime; }
	}
	
	
	
	///////////////////////////////////////////
	// functions                             //
	///////////////////////////////////////////
	protected virtual void Update()
    {
        if (PauseManager.Instance.IsPaused)
        {
            return;
        }

		if (m_TimerIsStarted)
		{
			m_Timer -= Time.deltaTime;
			UpdateTextMesh();
		}
	}
	
	/// <summary>
	/// Starts the count down.
	/// </summary>
	/// <param name="onCompletedCountDown">On completed count down.</param>
	public virtual void StartCountDown(OnCountDownCompletedDelegate onCompletedCountDown)
	{
		//set the game object to be active
		gameObject.SetActive(true);
		//set timer values
		m_Timer = 3f;
		m_TimerIsStarted = true;
		// Touches stay off until GO, StopCountDown, or the end of the sequence.
		TouchManager.Instance.IsHandlingTouches = false;
		
		//set the delegate
		OnCountDownCompleted += onCompletedCountDown;
	}

	public virtual void PauseCountdown()
    {
        m_TimerIsStarted = false;
	}
    
    public virtual void ResumeCountDown()
    {
        m_TimerIsStarted = true;
	}
	
	/// <summary>
    /// Stops the count down.
	/// </summary>
	public virtual void StopCountDown()
	{
		// -2 is below the -1 threshold, so no state is shown if updates continue.
		m_Timer = -2.0f;
		m_TimerIsStarted = false;
		gameObject.SetActive(false);
		TouchManager.Instance.IsHandlingTouches = true;
		// A stopped countdown never reaches GO, so its callback is dropped with it.
		OnCountDownCompleted = null;
	}
	
	
	/// <summary>
	/// Updates the text mesh depending on the timer value.
	/// </summary>
	protected virtual void UpdateTextMesh()
	{
		// Each state lasts one second: 3, 2 and 1 are shown above 2, 1 and 0, and GO from 0 down
		// to -1. After that the object hides itself.
		if (m_Timer > 2.0f)
		{
			UpdateState(eCountDownStates.State_3);
		}
		else if (m_Timer > 1.0f)
		{
			UpdateState(eCountDownStates.State_2);
		}
		else if (m_Timer > 0.0f)
		{
			UpdateState(eCountDownStates.State_1);
		}
		else if (m_Timer > -1.0f)
		{
			UpdateState(eCountDownStates.State_GO);
		}
        else
        {
            m_TimerIsStarted = false;
            gameObject.SetActive(false);
        }
	}
	
	/// <summary>
	/// Updates to the new state based on the timer.
	/// </summary>
	/// <param name="newState">New state.</param>
	protected virtual void UpdateState(eCountDownStates newState)
	{
		// Each state is handled once, so the completion callback fires only on the first frame of
		// GO.
		if (m_CurrentState == newState)
		{
			return;
		}
		
		m_CurrentState = newState;
		
		string description = string.Empty;
		switch (m_CurrentState)
        {
            case eCountDownStates.State_3:
                // Actual text to display is localized elsewhere, since it's shared by many views.
                description = "3";
			    break;

		    case eCountDownStates.State_2:
                // Actual text to display is localized elsewhere, since it's shared by many views.
			    description = "2";
			    break;
			    
		    case eCountDownStates.State_1:
                // Actual text to display is localized elsewhere, since it's shared by many views.
			    description = "1";
			    break;

            case eCountDownStates.State_GO:
                // Actual text to display is localized elsewhere, since it's shared by many views.
			    description = string.Empty;
			    
			    //call the delegate, and reset it
			    if (null != OnCountDownCompleted)
			    {
				    OnCountDownCompleted();
				    // Cleared after the call so a restarted countdown does not repeat old
				    // callbacks.
				    OnCountDownCompleted = null;
			    }
			    
			    TouchManager.Instance.IsHandlingTouches = true;
			    break;
		}
		
		m_CountDownTextMesh.text = description;
	}
}
