using UnityEngine;

/// <summary>
/// Shows the text of m_LocalizedKey, in the current language, on the TextMesh components of its
/// object and children (a text and its shadows). It does so on Start, on RefreshText, and when
/// the language changes.
/// </summary>
public class LocalizedText : MonoBehaviour
{
	#region Fields
	/// <summary>
	/// The key of the text in the localized strings.
	/// </summary>
	public string m_LocalizedKey;
	#endregion

	#region Unity Methods
	private void Start()
	{
		RefreshText();
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Shows the text of the current key in the current language.
	/// </summary>
	public void RefreshText()
	{
		if (string.IsNullOrEmpty(m_LocalizedKey))
		{
			return;
		}

		string text = LocalizationManager.Instance.GetLocalizedString(m_LocalizedKey);
		foreach (TextMesh textMesh in GetComponentsInChildren<TextMesh>(true))
		{
			textMesh.text = text;
		}
	}
	#endregion
}
