using UnityEngine;

/// <summary>
/// Helper class meant to be a part of the ZoomLayout class.
/// This class stores the zoom values used to affect an object at the time of Start().
/// </summary>
public class ZoomValues : MonoBehaviour 
{
	//objects
	private bool m_IsInitialized = false;
	private GameObject m_GameObjectAffected = null;
	private Vector3 m_StartPosition = Vector3.zero;
	/// <summary>
	/// Stays zero until Inititalize runs, so check IsInitialized before using it as a base scale.
	/// </summary>
	private Vector3 m_StartScale = Vector3.zero;

	//variables
	[SerializeField]
	[Header("Key")]
	[Tooltip("The Object this zoom value affects must contain this key")]
	private string m_Key = string.Empty;

	[SerializeField]
	[Header("iPad")]
	private Vector3 m_iPadPositionOffset = Vector3.zero;
	[SerializeField]
	private Vector3 m_iPadScale = Vector3.one;

	[SerializeField]
	[Header("iPhone4")]
	private Vector3 m_iPhone4PositionOffset = Vector3.zero;
	[SerializeField]
	private Vector3 m_iPhone4Scale = Vector3.one;

	[Header("iPhone5")]
	[SerializeField]
	private Vector3 m_iPhone5PositionOffset = Vector3.zero;
	[SerializeField]
	private Vector3 m_iPhone5Scale = Vector3.one;

	[Header("Android 16/10")]
	[SerializeField]
	private Vector3 m_16_10_PositionOffset = Vector3.zero;
	[SerializeField]
	private Vector3 m_16_10_Scale = Vector3.one;


	/// <summary>
	/// Gets a value indicating whether this instance is initialized.
	/// </summary>
	/// <value><c>true</c> if this instance is initialized; otherwise, <c>false</c>.</value>
	public bool IsInitialized { get { return m_IsInitialized; } }

	/// <summary>
	/// Gets the key.
	/// </summary>
	/// <value>The key.</value>
	public string Key { get { return m_Key; } }

	/// <summary>
	/// Gets the game object that this zoom value affected.
	/// </summary>
	/// <value>The game object affected.</value>
	public GameObject GameObjectAffected { get { return m_GameObjectAffected; } }

	/// <summary>
	/// Gets the start position.
	/// </summary>
	/// <value>The start position.</value>
	public Vector3 StartPosition { get { return m_StartPosition; } }

	/// <summary>
	/// Gets the start scale.
	/// </summary>
	/// <value>The start scale.</value>
	public Vector3 StartScale { get { return m_StartScale; } }

	/// <summary>
	/// Initializes this instance.
	/// </summary>
	/// <param name="gameObjectToAffect">Game object to affect.</param>
	public void Inititalize(GameObject gameObjectToAffect)
	{
		//set object affected
		m_GameObjectAffected = gameObjectToAffect;

		//set other values
		m_StartPosition = m_GameObjectAffected.transform.localPosition;
		// Start values are captured once here; later changes to the object's transform are not
		// reflected in StartPosition or StartScale.
		m_StartScale = m_GameObjectAffected.transform.localScale;

		//is initialized!
		m_IsInitialized = true;
	}

	/// <summary>
	/// Gets the position offset for the current screen ratio.
	/// </summary>
	/// <returns>The position offset.</returns>
	public Vector3 GetPositionOffset()
	{
		// Unknown or unlisted ratios fall back to the iPad values, so a new ratio needs its own
		// case here and in GetScale or it silently uses iPad offsets.
		switch(ScaleToDevice.ScreenRatio)
		{
		case ScaleToDevice.eScreenRatio.iPad_4_3:
			return m_iPadPositionOffset;

		case ScaleToDevice.eScreenRatio.iPhone_3_2:
			return m_iPhone4PositionOffset;

		case ScaleToDevice.eScreenRatio.iPhone_16_9:
			return m_iPhone5PositionOffset;

		case ScaleToDevice.eScreenRatio.ratio_16_10:
			return m_16_10_PositionOffset;

		default:
			return m_iPadPositionOffset;
		}
	}

	/// <summary>
	/// Gets the scale for the current screen ratio.
	/// </summary>
	/// <returns>The scale.</returns>
	public Vector3 GetScale() 
	{
		// Same fallback as GetPositionOffset: any ratio without a case gets the iPad scale.
		switch(ScaleToDevice.ScreenRatio)
		{
		case ScaleToDevice.eScreenRatio.iPad_4_3:
			return m_iPadScale;

		case ScaleToDevice.eScreenRatio.iPhone_3_2:
			return m_iPhone4Scale;

		case ScaleToDevice.eScreenRatio.iPhone_16_9:
			return m_iPhone5Scale;

		case ScaleToDevice.eScreenRatio.ratio_16_10:
			return m_16_10_Scale;

		default:
			return m_iPadScale;
		}
	}
}
