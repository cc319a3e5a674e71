// Stands in for BudgeInternetReachability, the plug-in that tells whether the internet can be
// reached. This machine has no internet.
using UnityEngine;

/// <summary>
/// Whether the internet can be reached.
/// </summary>
public class BudgeInternetReachability : MonoBehaviour
{
	#region Fields
	private static BudgeInternetReachability m_Instance;

	private bool m_IsInternetReachable = false;
	#endregion

	#region Properties
	public static bool IsInstanceNull
	{
		get { return m_Instance == null; }
	}

	public static BudgeInternetReachability Instance
	{
		get
		{
			if (m_Instance == null)
			{
				new GameObject("BudgeInternetReachability", typeof(BudgeInternetReachability));
			}
			return m_Instance;
		}
	}

	public bool IsInternetReachable
	{
		get { return m_IsInternetReachable; }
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
