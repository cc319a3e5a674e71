// Stands in for OBBDownloader, the plug-in that downloads the game's expansion (.obb) file from the
// store. The download needs the store's licence server, which this machine does not reach: the
// stand-in refuses every download (m_DownloadFailed), unless the main expansion file is already
// on disk, in which case there is nothing to download.
using System.IO;
using UnityEngine;

/// <summary>
/// Locates and downloads the main expansion file.
/// </summary>
public class OBBDownloader : MonoBehaviour
{
	#region Types
	public delegate void DownloadFailed(string message);
	#endregion

	#region Constants
	/// <summary>Name of the main expansion file, as the store names it (main.version.package.obb).</summary>
	private const string MAIN_OBB_FILE_NAME = "main.1.game.obb";
	#endregion

	#region Fields
	private static OBBDownloader m_Instance;

	private string m_PublicKey;

	/// <summary>Raised when the expansion file cannot be downloaded.</summary>
	public event DownloadFailed m_DownloadFailed;
	#endregion

	#region Properties
	public static bool IsInstanceNull
	{
		get { return m_Instance == null; }
	}

	public static OBBDownloader Instance
	{
		get
		{
			if (m_Instance == null)
			{
				new GameObject("OBBDownloader", typeof(OBBDownloader));
			}
			return m_Instance;
		}
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Sets the store licence key the download is checked with.
	/// </summary>
	public void Init(string publicKey)
	{
		m_PublicKey = publicKey;
	}

	/// <summary>
	/// Where the main expansion file is, or would be once downloaded.
	/// </summary>
	public string GetMainOBBPath()
	{
		return Path.Combine(Application.persistentDataPath, MAIN_OBB_FILE_NAME);
	}

	/// <summary>
	/// Downloads the main expansion file. The licence server cannot be reached, so the download
	/// fails through m_DownloadFailed; a file already on disk needs no download.
	/// </summary>
	public void DownloadOBB()
	{
		if (File.Exists(GetMainOBBPath()))
		{
			Debug.Log("OBBDownloader: the main expansion file is present, nothing to download");
			return;
		}

		string message = m_PublicKey == null
			? "OBBDownloader: Init was not called"
			: "OBBDownloader: the licence server cannot be reached, download refused";
		Debug.LogError(message);

		DownloadFailed handler = m_DownloadFailed;
		if (handler != null)
		{
			handler(message);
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
