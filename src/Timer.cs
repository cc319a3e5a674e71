using UnityEngine;

/// <summary>
/// A countdown driven by its owner: the owner calls Update once a frame (usually only while the
/// game is not paused), the time left drops by the frame's delta time, m_OnUpdate runs on each
/// counted frame and m_OnDone once the time has run out.
/// </summary>
public class Timer
{
	#region Delegates
	public delegate void OnDone();
	public delegate void OnUpdate();
	#endregion

	#region Public fields
	/// <summary>
	/// Called once when the time runs out. The timer is already marked done and stopped, so the
	/// callback may start it again.
	/// </summary>
	public OnDone m_OnDone;

	/// <summary>
	/// Called on every Update that counts time, after TimeLeft has been lowered.
	/// </summary>
	public OnUpdate m_OnUpdate;
	#endregion

	#region Private fields
	private float m_StartTime;
	private float m_TimeLeft;
	private bool m_IsStarted = false;
	private bool m_IsPaused = false;
	private bool m_IsDone = false;
	#endregion

	#region Constructor
	/// <param name="startTime">Length used by Start() when no length is given.</param>
	public Timer(float startTime)
	{
		m_StartTime = startTime;
		m_TimeLeft = startTime;
	}
	#endregion

	#region Properties
	/// <summary>
	/// Length of the current (or next) countdown, in seconds.
	/// </summary>
	public float StartTime
	{
		get { return m_StartTime; }
	}

	/// <summary>
	/// Seconds left before the timer is done; 0 once done.
	/// </summary>
	public float TimeLeft
	{
		get { return m_TimeLeft; }
	}

	/// <summary>
	/// Seconds counted since the last start.
	/// </summary>
	public float TimeSpent
	{
		get { return m_StartTime - m_TimeLeft; }
	}

	/// <summary>
	/// True from Start until the timer is stopped or runs out; a paused timer is still started.
	/// </summary>
	public bool IsStarted
	{
		get { return m_IsStarted; }
	}

	/// <summary>
	/// True once the countdown has run out, until the next Start.
	/// </summary>
	public bool IsDone
	{
		get { return m_IsDone; }
	}
	#endregion

	#region Public methods
	/// <summary>
	/// Starts (or restarts) the countdown with the length given at construction or last start.
	/// </summary>
	public void Start()
	{
		Start(m_StartTime);
	}

	/// <summary>
	/// Starts (or restarts) the countdown with a new length.
	/// </summary>
	public void Start(float time)
	{
		m_StartTime = time;
		m_TimeLeft = time;
		m_IsStarted = true;
		m_IsPaused = false;
		m_IsDone = false;
	}

	/// <summary>
	/// Stops the countdown without calling m_OnDone.
	/// </summary>
	public void Stop()
	{
		m_IsStarted = false;
		m_IsPaused = false;
	}

	/// <summary>
	/// Freezes the countdown; Update counts nothing until Resume.
	/// </summary>
	public void Pause()
	{
		m_IsPaused = true;
	}

	/// <summary>
	/// Lets a paused countdown go on. A stopped timer stays stopped.
	/// </summary>
	public void Resume()
	{
		m_IsPaused = false;
	}

	/// <summary>
	/// Counts this frame's delta time when started and not paused.
	/// </summary>
	public void Update()
	{
		if (!m_IsStarted || m_IsPaused)
		{
			return;
		}

		m_TimeLeft -= Time.deltaTime;
		bool isFinished = m_TimeLeft <= 0f;
		if (isFinished)
		{
			m_TimeLeft = 0f;
		}

		if (m_OnUpdate != null)
		{
			m_OnUpdate();
		}

		// The update callback may have stopped or restarted the timer.
		if (isFinished && m_IsStarted && m_TimeLeft <= 0f)
		{
			m_IsStarted = false;
			m_IsDone = true;

			if (m_OnDone != null)
			{
				m_OnDone();
			}
		}
	}
	#endregion
}
