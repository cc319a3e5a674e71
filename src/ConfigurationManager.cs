using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The game's tuning values (activity difficulty settings, reward orders, feature flags), read
/// once from the JSON configuration file in Resources. Each getter falls back to the caller's
/// default when the key is missing or its value is not of the asked kind.
/// </summary>
public class ConfigurationManager : MonoBehaviour
{
	#region Constants
	/// <summary>
	/// Resources path of the configuration file (Resources/Configuration/GameConfiguration.json).
	/// </summary>
	private const string CONFIGURATION_PATH = "Configuration/GameConfiguration";
	#endregion

	#region Private fields
	private Hashtable m_Values = new Hashtable();
	#endregion

	#region Singleton
	private static ConfigurationManager m_Instance = null;

	public static bool IsInstanceNull
	{
		get { return m_Instance == null; }
	}

	/// <summary>
	/// Created with its own GameObject on first use; the file is read then.
	/// </summary>
	public static ConfigurationManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				// Adding the component runs Awake, which sets m_Instance and reads the file.
				new GameObject("ConfigurationManager", typeof(ConfigurationManager));
			}

			return m_Instance;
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
			LoadConfiguration();
		}
		else
		{
			Debug.Log("There is already an instance of ConfigurationManager in your scene, you might want to clean it up!");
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
	public bool GetBoolValue(string key, bool defaultValue)
	{
		object value = m_Values[key];
		if (value is bool)
		{
			return (bool)value;
		}

		bool parsed;
		if (value is string && bool.TryParse((string)value, out parsed))
		{
			return parsed;
		}

		return defaultValue;
	}

	public float GetFloatValue(string key, float defaultValue)
	{
		double number;
		return TryGetNumber(key, out number) ? (float)number : defaultValue;
	}

	/// <summary>
	/// A number with a fraction is rounded to the nearest whole number.
	/// </summary>
	public int GetIntValue(string key, int defaultValue)
	{
		double number;
		return TryGetNumber(key, out number) ? (int)Math.Round(number) : defaultValue;
	}

	/// <summary>
	/// The value as the file holds it: a JSON array comes back as an ArrayList, an object as a
	/// Hashtable, a number as a double.
	/// </summary>
	public object GetObjectValue(string key, object defaultValue)
	{
		return m_Values.ContainsKey(key) ? m_Values[key] : defaultValue;
	}
	#endregion

	#region Private methods
	private void LoadConfiguration()
	{
		TextAsset configurationFile = Resources.Load(CONFIGURATION_PATH) as TextAsset;
		if (configurationFile == null)
		{
			Debug.LogError("ConfigurationManager could not find the configuration file " + CONFIGURATION_PATH);
			return;
		}

		Hashtable values = MiniJSON.jsonDecode(configurationFile.text) as Hashtable;
		if (values == null)
		{
			Debug.LogError("ConfigurationManager could not read the configuration file " + CONFIGURATION_PATH);
			return;
		}

		m_Values = values;
	}

	private bool TryGetNumber(string key, out double number)
	{
		object value = m_Values[key];
		if (value is double || value is float || value is int || value is long)
		{
			number = Convert.ToDouble(value, CultureInfo.InvariantCulture);
			return true;
		}

		if (value is string)
		{
			return double.TryParse((string)value, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
		}

		number = 0;
		return false;
	}
	#endregion
}
