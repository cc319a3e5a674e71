// Stands in for MoreAppsManager, the cross-promotion plug-in that shows a "more apps" button. Its
// catalogue of other apps comes from the network, which this machine does not reach: no button is
// ever shown and the more-apps page never opens.
using UnityEngine;

/// <summary>
/// Shows and hides the cross-promotion button.
/// </summary>
public class MoreAppsManager : MonoBehaviour
{
	#region Types
	public delegate void MoreAppsCallback();
	#endregion

	#region Fields
	private static MoreAppsManager m_Instance;

	/// <summary>Raised when the more-apps page opens.</summary>
	public event MoreAppsCallback moreAppsOpeningCallback;

	/// <summary>Raised when the more-apps page closes.</summary>
	public event MoreAppsCallback moreAppsFinishedCallback;
	#endregion

	#region Properties
	public static bool IsInstanceNull
	{
		get { return m_Instance == null; }
	}

	public static MoreAppsManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				new GameObject("MoreAppsManager", typeof(MoreAppsManager));
			}
			return m_Instance;
		}
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Would show the button at a location; with no catalogue to promote, none is shown.
	/// </summary>
	public void ShowMoreAppsButton(string location, string buttonPrefabPath)
	{
		Debug.Log("MoreAppsManager: no more-apps content for " + location + ", no button shown");
	}

	/// <summary>
	/// Hides the button with its animation; none is shown here.
	/// </summary>
	public void HideMoreAppsButton()
	{
		Debug.Log("MoreAppsManager: hide more-apps button (none shown)");
	}

	/// <summary>
	/// Hides the button at once; none is shown here.
	/// </summary>
	public void HideMoreAppsButtonImmediately()
	{
		Debug.Log("MoreAppsManager: hide more-apps button immediately (none shown)");
	}
	#endregion

	#region Unity Methods
	private void Awake()
	{
		if (m_Instance == null)
		{
			m_Instance = this;
		}
		else
		{
			Destroy(gameObject);
		}
	}
	#endregion
}
