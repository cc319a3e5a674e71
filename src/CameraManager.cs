using UnityEngine;

/// <summary>
/// Hands out the scene's two cameras: the main camera that films the game world and the GUI
/// camera that films the interface. A camera the scene lacks is created, orthographic and placed
/// as the game expects at start.
/// </summary>
public class CameraManager : MonoBehaviour
{
	#region Constants
	private const string MAIN_CAMERA_TAG = "MainCamera";
	private const string MAIN_CAMERA_NAME = "MainCamera";
	private const string GUI_CAMERA_NAME = "GUICamera";
	#endregion

	#region Serialized fields
	[SerializeField]
	private Camera m_MainCamera = null;
	[SerializeField]
	private Camera m_GUICamera = null;
	#endregion

	#region Singleton
	private static CameraManager m_Instance = null;

	public static bool IsInstanceNull
	{
		get { return m_Instance == null; }
	}

	/// <summary>
	/// Created with its own GameObject on first use.
	/// </summary>
	public static CameraManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				// Adding the component runs Awake, which sets m_Instance.
				new GameObject("CameraManager", typeof(CameraManager));
			}

			return m_Instance;
		}
	}
	#endregion

	#region Properties
	/// <summary>
	/// The camera tagged MainCamera.
	/// </summary>
	public Camera MainCamera
	{
		get
		{
			if (m_MainCamera == null)
			{
				GameObject mainCameraObject = GameObject.FindWithTag(MAIN_CAMERA_TAG);
				if (mainCameraObject != null)
				{
					m_MainCamera = mainCameraObject.GetComponent<Camera>();
				}

				if (m_MainCamera == null)
				{
					m_MainCamera = CreateCamera(MAIN_CAMERA_NAME);
					m_MainCamera.gameObject.tag = MAIN_CAMERA_TAG;
				}
			}

			return m_MainCamera;
		}
	}

	/// <summary>
	/// The camera on the GameObject named GUICamera.
	/// </summary>
	public Camera GUICamera
	{
		get
		{
			if (m_GUICamera == null)
			{
				GameObject guiCameraObject = GameObject.Find(GUI_CAMERA_NAME);
				if (guiCameraObject != null)
				{
					m_GUICamera = guiCameraObject.GetComponent<Camera>();
				}

				if (m_GUICamera == null)
				{
					m_GUICamera = CreateCamera(GUI_CAMERA_NAME);
				}
			}

			return m_GUICamera;
		}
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
			Debug.Log("There is already an instance of CameraManager in your scene, you might want to clean it up!");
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

	#region Private methods
	/// <summary>
	/// An orthographic camera at the game's initial camera position and size.
	/// </summary>
	private Camera CreateCamera(string cameraName)
	{
		GameObject cameraObject = new GameObject(cameraName);
		cameraObject.transform.position = GameConstants.CAMERA_INITIAL_POSITION;

		Camera camera = cameraObject.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = GameConstants.CAMERA_INITIAL_SIZE;

		return camera;
	}
	#endregion
}
