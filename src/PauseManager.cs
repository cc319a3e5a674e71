using UnityEngine;

/// <summary>
/// The game-wide pause flag. Components that must freeze while the pause panel is open check
/// IsPaused before advancing their timers and animations.
/// </summary>
public class PauseManager : MonoBehaviour
{
	#region Private fields
	private bool m_IsPaused = false;
	#endregion

	#region Singleton
	private static PauseManager m_Instance = null;

	public static bool IsInstanceNull
	{
		get { return m_Instance == null; }
	}

	/// <summary>
	/// Created with its own GameObject on first use.
	/// </summary>
	public static PauseManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				// Adding the component runs Awake, which sets m_Instance.
				new GameObject("PauseManager", typeof(PauseManager));
			}

			return m_Instance;
		}
	}
	#endregion

	#region Properties
	public bool IsPaused
	{
		get { return m_IsPaused; }
	}
	#endregion

	#region MonoBehaviour methods
	protected void Awake()
	{
		if (IsInstanceNull)
		{
			m_Instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Debug.Log("There is already an instance of PauseManager in your scene, you might want to clean it up!");
			Destroy(gameObject);
		}
	}

	protected void OnDestroy()
	{
		if (m_Instance == this)
		{
			m_Instance = null;
		}
	}
	#endregion

	#region Public methods
	public void Pause()
	{
		m_IsPaused = true;
	}

	public void Resume()
	{
		m_IsPaused = false;
	}
	#endregion
}
