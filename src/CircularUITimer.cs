using UnityEngine;

/// <summary>
/// Round countdown shown during a minigame: a hand turns once around the dial while the time runs
/// out (and the dial's fill, when its material has one, follows the time left). When the time is
/// up the done delegate is called.
/// </summary>
public class CircularUITimer : MonoBehaviour
{
	#region Types
	public delegate void OnMindReadingTimerDone();
	#endregion

	#region Inspector Members
	/// <summary>
	/// Turns a full circle over the timer's length.
	/// </summary>
	[SerializeField]
	protected Transform m_Hand;

	/// <summary>
	/// Dial whose material's fill property shows the share of time left.
	/// </summary>
	[SerializeField]
	protected Renderer m_Fill;

	[SerializeField]
	protected string m_FillProperty = "_Cutoff";
	#endregion

	#region Members
	/// <summary>
	/// Called once when the time is up.
	/// </summary>
	public OnMindReadingTimerDone OnMindReadingTimerDoneDelegate;

	protected float m_TotalTime = 0f;
	protected float m_TimeLeft = 0f;
	protected bool m_IsInitialized = false;
	protected bool m_IsRunning = false;
	#endregion

	#region Properties
	public bool IsInitialized { get { return m_IsInitialized; } }
	#endregion

	#region Public Methods
	/// <summary>
	/// Sets the timer's length, in seconds, and shows it full.
	/// </summary>
	public void InitTimer(float time)
	{
		m_TotalTime = time;
		m_TimeLeft = time;
		m_IsRunning = false;
		m_IsInitialized = true;
		UpdateDial();
	}

	public void StartTimer()
	{
		if (m_IsInitialized && m_TimeLeft > 0f)
		{
			m_IsRunning = true;
		}
	}

	public void PauseTimer()
	{
		m_IsRunning = false;
	}

	/// <summary>
	/// Runs on again, unless the time is already up.
	/// </summary>
	public void ResumeTimer()
	{
		StartTimer();
	}
	#endregion

	#region Mono
	protected void Update()
	{
		if (!m_IsRunning)
		{
			return;
		}

		m_TimeLeft -= Time.deltaTime;
		if (m_TimeLeft <= 0f)
		{
			m_TimeLeft = 0f;
			m_IsRunning = false;
		}
		UpdateDial();

		if (!m_IsRunning && OnMindReadingTimerDoneDelegate != null)
		{
			OnMindReadingTimerDoneDelegate();
		}
	}
	#endregion

	#region Helpers
	protected void UpdateDial()
	{
		float ratioLeft = m_TotalTime > 0f ? m_TimeLeft / m_TotalTime : 0f;

		if (m_Hand != null)
		{
			m_Hand.localEulerAngles = new Vector3(0f, 0f, -360f * (1f - ratioLeft));
		}

		if (m_Fill != null && m_Fill.material != null && m_Fill.material.HasProperty(m_FillProperty))
		{
			m_Fill.material.SetFloat(m_FillProperty, 1f - ratioLeft);
		}
	}
	#endregion
}
