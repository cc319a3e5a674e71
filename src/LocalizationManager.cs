using UnityEngine;
using System.Collections.Generic;
using System.Security;
using Mono.Xml;

/// <summary>
/// Gives the game's texts in the current language, read from XML/Localization/Strings: the
/// languages offered (code and name, in menu order) and, for each key, its text per language.
/// The language chosen is kept across sessions; changing it refreshes every LocalizedText.
/// </summary>
public class LocalizationManager : MonoBehaviour
{
	#region Consts
	public const string STRINGS_PATH = "XML/Localization/Strings";

	/// <summary>
	/// Texts missing in a language are taken from this one.
	/// </summary>
	public const string DEFAULT_LANGUAGE = "en";

	private const string LANGUAGE_SAVE_KEY = "LocalizationManager_Language";

	private const string LANGUAGES_TAG = "Languages";
	private const string LANGUAGE_TAG = "Language";
	private const string STRINGS_TAG = "Strings";
	private const string STRING_TAG = "String";
	private const string CODE_ATTRIBUTE = "Code";
	private const string NAME_ATTRIBUTE = "Name";
	private const string KEY_ATTRIBUTE = "Key";
	#endregion

	#region Fields
	private static LocalizationManager m_Instance;

	/// <summary>
	/// Language codes in menu order.
	/// </summary>
	private List<string> m_Languages = new List<string>();
	private Dictionary<string, string> m_LanguageNames = new Dictionary<string, string>();
	/// <summary>
	/// Key, then language code, then text.
	/// </summary>
	private Dictionary<string, Dictionary<string, string>> m_Strings = new Dictionary<string, Dictionary<string, string>>();
	private string m_CurrentLanguage = DEFAULT_LANGUAGE;
	#endregion

	#region Properties
	public static bool IsInstanceNull
	{
		get { return m_Instance == null; }
	}

	public static LocalizationManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				// Adding the component runs Awake, which assigns m_Instance and reads the texts.
				new GameObject("LocalizationManager", typeof(LocalizationManager));
			}

			return m_Instance;
		}
	}

	/// <summary>
	/// The code of the current language. Setting an offered language keeps it across sessions
	/// and refreshes every LocalizedText; a language not offered is refused.
	/// </summary>
	public string CurrentLanguage
	{
		get { return m_CurrentLanguage; }
		set
		{
			if (!m_Languages.Contains(value))
			{
				Debug.LogWarning("The language " + value + " is not offered");
				return;
			}

			m_CurrentLanguage = value;
			PlayerPrefs.SetString(LANGUAGE_SAVE_KEY, value);
			PlayerPrefs.Save();

			foreach (LocalizedText text in FindObjectsOfType<LocalizedText>())
			{
				text.RefreshText();
			}
		}
	}
	#endregion

	#region Unity Methods
	private void Awake()
	{
		if (IsInstanceNull)
		{
			m_Instance = this;
			DontDestroyOnLoad(gameObject);
			LoadStrings();

			string savedLanguage = PlayerPrefs.GetString(LANGUAGE_SAVE_KEY, DEFAULT_LANGUAGE);
			m_CurrentLanguage = m_Languages.Contains(savedLanguage) ? savedLanguage : DEFAULT_LANGUAGE;
		}
		else
		{
			Debug.Log("There is already an instance of LocalizationManager in your scene, you might want to clean it up!");
			Destroy(gameObject);
		}
	}

	private void OnDestroy()
	{
		if (m_Instance == this)
		{
			m_Instance = null;
		}
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// The text of the key in the current language, else in the default language, else the key
	/// itself (with a warning).
	/// </summary>
	public string GetLocalizedString(string key)
	{
		Dictionary<string, string> texts;
		if (key != null && m_Strings.TryGetValue(key, out texts))
		{
			string text;
			if (texts.TryGetValue(m_CurrentLanguage, out text) || texts.TryGetValue(DEFAULT_LANGUAGE, out text))
			{
				return text;
			}
		}

		Debug.LogWarning("No localized string for the key " + key);
		return key;
	}

	/// <summary>
	/// The name of a language as the menu shows it (in that language).
	/// </summary>
	public string GetLanguageName(string languageCode)
	{
		string name;
		return languageCode != null && m_LanguageNames.TryGetValue(languageCode, out name) ? name : languageCode;
	}
	#endregion

	#region Private Methods
	private void LoadStrings()
	{
		TextAsset text = Resources.Load(STRINGS_PATH) as TextAsset;
		if (text == null)
		{
			Debug.LogError("The localized strings " + STRINGS_PATH + " don't exist");
			return;
		}

		SecurityParser parser = new SecurityParser();
		parser.LoadXml(text.text);
		SecurityElement root = parser.ToXml();

		if (root == null || root.Children == null)
		{
			return;
		}

		foreach (SecurityElement section in root.Children)
		{
			if (section.Children == null)
			{
				continue;
			}

			if (section.Tag == LANGUAGES_TAG)
			{
				foreach (SecurityElement language in section.Children)
				{
					string code = language.Attribute(CODE_ATTRIBUTE);
					if (language.Tag == LANGUAGE_TAG && !string.IsNullOrEmpty(code) && !m_Languages.Contains(code))
					{
						m_Languages.Add(code);
						m_LanguageNames[code] = language.Attribute(NAME_ATTRIBUTE) ?? code;
					}
				}
			}
			else if (section.Tag == STRINGS_TAG)
			{
				foreach (SecurityElement entry in section.Children)
				{
					string key = entry.Attribute(KEY_ATTRIBUTE);
					if (entry.Tag != STRING_TAG || string.IsNullOrEmpty(key) || entry.Children == null)
					{
						continue;
					}

					// Each child is named after a language code and holds the text.
					Dictionary<string, string> texts = new Dictionary<string, string>();
					foreach (SecurityElement translation in entry.Children)
					{
						texts[translation.Tag] = translation.Text ?? string.Empty;
					}
					m_Strings[key] = texts;
				}
			}
		}
	}
	#endregion
}
