using System;
using UnityEngine;

/// <summary>
/// Keeps the game's saved values (flags and strings such as serialized records) under string keys
/// through PlayerPrefs, writing them to disk on every save so a later run reads them back.
/// </summary>
public class SaveManager : MonoBehaviour
{
	#region Serialized fields
	/// <summary>
	/// Scales the random tilt of the camera for each photo of the photo sequence; 0 keeps the
	/// camera level.
	/// </summary>
	[SerializeField]
	private float m_PhotoSequenceModifier = 1f;
	#endregion

	#region Singleton
	private static SaveManager m_Instance = null;

	public static bool IsInstanceNull
	{
		get { return m_Instance == null; }
	}

	/// <summary>
	/// Created with its own GameObject on first use.
	/// </summary>
	public static SaveManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				// Adding the component runs Awake, which sets m_Instance.
				new GameObject("SaveManager", typeof(SaveManager));
			}

			return m_Instance;
		}
	}
	#endregion

	#region Properties
	public float PhotoSequenceModifier
	{
		get { return m_PhotoSequenceModifier; }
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
			Debug.Log("There is already an instance of SaveManager in your scene, you might want to clean it up!");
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
	/// Saves a string and writes the saved values to disk.
	/// </summary>
	public void Save(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Saves a flag and writes the saved values to disk.
	/// </summary>
	public void Save(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// The value saved under the key, or defaultValue when nothing of that type is saved there.
	/// T is string or bool, the types Save takes.
	/// </summary>
	public T Load<T>(string key, T defaultValue)
	{
		if (!PlayerPrefs.HasKey(key))
		{
			return defaultValue;
		}

		if (typeof(T) == typeof(string))
		{
			return (T)(object)PlayerPrefs.GetString(key, (string)(object)defaultValue);
		}

		if (typeof(T) == typeof(bool))
		{
			int defaultFlag = (bool)(object)defaultValue ? 1 : 0;
			return (T)(object)(PlayerPrefs.GetInt(key, defaultFlag) != 0);
		}

		throw new ArgumentException("SaveManager cannot load values of type " + typeof(T).Name + " (key " + key + ").");
	}
	#endregion
}
