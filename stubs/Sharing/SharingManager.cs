// Stands in for SharingManager, the sharing plug-in's receiver of results from the device (saving
// to the photo library, sharing). See SharingController.cs.
using UnityEngine;

/// <summary>
/// Reports the outcome of sharing operations.
/// </summary>
public class SharingManager : MonoBehaviour
{
	#region Types
	/// <summary>
	/// The outcome of one sharing operation.
	/// </summary>
	public struct sSharingDelegate
	{
		public bool m_Succeeded;
		public string m_Message;

		public override string ToString()
		{
			return m_Succeeded ? "Succeeded" : "Failed: " + m_Message;
		}
	}

	public delegate void SharingResult(sSharingDelegate result);
	#endregion

	#region Fields
	private static SharingManager m_Instance;

	/// <summary>Raised when a sharing operation ends.</summary>
	public event SharingResult m_SharingResult;
	#endregion

	#region Properties
	public static bool IsInstanceNull
	{
		get { return m_Instance == null; }
	}

	public static SharingManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				new GameObject("SharingManager", typeof(SharingManager));
			}
			return m_Instance;
		}
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Called by the device side when an operation ends.
	/// </summary>
	public void ReportResult(sSharingDelegate result)
	{
		SharingResult handler = m_SharingResult;
		if (handler != null)
		{
			handler(result);
		}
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
