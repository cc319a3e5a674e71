// Stands in for the internet-reachability plug-in that tells whether the internet can be reached
// and calls back when that changes. This machine has no internet, and that never changes, so the
// registered callbacks are never called.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Internet reachability with change callbacks.
/// </summary>
public class InternetReachability : MonoBehaviour
{
	#region Types
	public delegate void OnReacheabiltyChanged(bool isReachable);
	#endregion

	#region Fields
	private static InternetReachability m_Instance;

	private bool m_IsInternetReachable = false;
	private List<OnReacheabiltyChanged> m_Callbacks = new List<OnReacheabiltyChanged>();
	#endregion

	#region Properties
	public static bool IsInstanceNull
	{
		get { return m_Instance == null; }
	}

	public static InternetReachability Instance
	{
		get
		{
			if (m_Instance == null)
			{
				new GameObject("InternetReachability", typeof(InternetReachability));
			}
			return m_Instance;
		}
	}

	public bool IsInternetReachable
	{
		get { return m_IsInternetReachable; }
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Calls back with the new state whenever reachability changes.
	/// </summary>
	public void RegisterCallback(OnReacheabiltyChanged callback)
	{
		m_Callbacks.Add(callback);
	}

	public void UnRegisterCallback(OnReacheabiltyChanged callback)
	{
		m_Callbacks.Remove(callback);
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
