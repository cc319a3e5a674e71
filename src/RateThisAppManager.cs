using UnityEngine;

/// <summary>
/// Decides when to ask the player to rate the app. Completed game loops are counted (and kept in
/// PlayerPrefs); once enough are completed, TriggerPopup opens the rate popup. "Rate it" opens the
/// store page and the player is never asked again; "remind me later" asks again only after
/// another round of game loops.
/// </summary>
public class RateThisAppManager : MonoBehaviour
{
	#region Constants
	public const string RATE_POPUP_ACTION = "GO_TO_RATE_THIS_APP_POPUP";
	protected const string CLOSE_ACTION = "CLOSE";

	/// <summary>
	/// Game loops to complete before the first ask.
	/// </summary>
	public const int LOOPS_BEFORE_FIRST_ASK = 3;

	/// <summary>
	/// Further game loops to complete before asking again after "remind me later".
	/// </summary>
	public const int LOOPS_BEFORE_REMINDER = 5;

	protected const string GAME_LOOPS_KEY = "RateThisApp_GameLoopsCompleted";
	protected const string NEXT_ASK_KEY = "RateThisApp_NextAskAtLoop";
	protected const string RATED_KEY = "RateThisApp_Rated";
	#endregion

	#region Inspector Members
	[SerializeField]
	protected string m_StoreURL = "https://store.example/app";
	#endregion

	#region Singleton
	private static RateThisAppManager m_Instance = null;

	public static bool IsInstanceNull
	{
		get { return m_Instance == null; }
	}

	/// <summary>
	/// Created with its own GameObject on first use.
	/// </summary>
	public static RateThisAppManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				// Adding the component runs Awake, which sets m_Instance.
				new GameObject("RateThisAppManager", typeof(RateThisAppManager));
			}

			return m_Instance;
		}
	}
	#endregion

	#region Properties
	/// <summary>
	/// Game loops completed so far, kept between runs.
	/// </summary>
	public int GameLoopsCompleted
	{
		get { return PlayerPrefs.GetInt(GAME_LOOPS_KEY, 0); }
		set
		{
			PlayerPrefs.SetInt(GAME_LOOPS_KEY, value);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// The loop count from which the player is asked.
	/// </summary>
	public int NextAskAtLoop
	{
		get { return PlayerPrefs.GetInt(NEXT_ASK_KEY, LOOPS_BEFORE_FIRST_ASK); }
	}

	/// <summary>
	/// True once the player chose to rate the app.
	/// </summary>
	public bool HasRated
	{
		get { return PlayerPrefs.GetInt(RATED_KEY, 0) != 0; }
	}

	/// <summary>
	/// True when the rate popup should be shown now.
	/// </summary>
	public bool ShouldAsk
	{
		get { return !HasRated && GameLoopsCompleted >= NextAskAtLoop; }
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
			Debug.Log("There is already an instance of RateThisAppManager in your scene, you might want to clean it up!");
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
	/// <summary>
	/// Opens the rate popup when it is time to ask.
	/// </summary>
	/// <returns>True when the popup was opened.</returns>
	public bool TriggerPopup()
	{
		if (!ShouldAsk)
		{
			return false;
		}

		return FlowManager.Instance.TriggerAction(RATE_POPUP_ACTION);
	}

	/// <summary>
	/// The player chose to rate: the store page opens, the popup closes and the player is not
	/// asked again.
	/// </summary>
	public void HandleRateItPressed()
	{
		PlayerPrefs.SetInt(RATED_KEY, 1);
		PlayerPrefs.Save();
		Application.OpenURL(m_StoreURL);
		FlowManager.Instance.TriggerAction(CLOSE_ACTION);
	}

	/// <summary>
	/// The player wants to be asked later: the popup closes and the next ask waits for another
	/// round of game loops.
	/// </summary>
	public void HandleRemindMeLaterPressed()
	{
		PlayerPrefs.SetInt(NEXT_ASK_KEY, GameLoopsCompleted + LOOPS_BEFORE_REMINDER);
		PlayerPrefs.Save();
		FlowManager.Instance.TriggerAction(CLOSE_ACTION);
	}
	#endregion
}
