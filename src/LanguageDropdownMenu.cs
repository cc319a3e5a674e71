using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The language menu of the parents' screens. Its button (labelled with the current language)
/// opens and closes a drop-down list of language buttons, each holding a language code in its
/// m_ActionKey; picking one makes it LocalizationManager's language and closes the list.
/// </summary>
public class LanguageDropdownMenu : SubjectObserver
{
	#region Inspector Members
	[SerializeField]
	protected UIButton m_OpenButton;

	/// <summary>
	/// Shows the name of the current language on the open button.
	/// </summary>
	[SerializeField]
	protected TextMesh m_CurrentLanguageText;

	/// <summary>
	/// The drop-down list, shown while the menu is open.
	/// </summary>
	[SerializeField]
	protected GameObject m_DropdownContainer;

	/// <summary>
	/// One button per language; m_ActionKey holds the language code.
	/// </summary>
	[SerializeField]
	protected List<UIButton> m_LanguageButtons = new List<UIButton>();
	#endregion

	#region Members
	protected bool m_IsOpen = false;
	#endregion

	#region Mono
	protected override void Start()
	{
		base.Start();

		if (m_OpenButton != null)
		{
			m_OpenButton.RegisterObserver(this);
		}

		foreach (UIButton button in m_LanguageButtons)
		{
			if (button != null)
			{
				button.RegisterObserver(this);
				TextMesh label = button.GetComponentInChildren<TextMesh>();
				if (label != null)
				{
					label.text = LocalizationManager.Instance.GetLanguageName(button.m_ActionKey);
				}
			}
		}

		RefreshCurrentLanguage();
		CloseDropdownMenu(true);
	}
	#endregion

	#region ISubject
	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);

		if (m_OpenButton != null && m_OpenButton.IsFired(subject, args))
		{
			if (m_IsOpen)
			{
				CloseDropdownMenu();
			}
			else
			{
				OpenDropdownMenu();
			}
			return;
		}

		UIButton button = subject as UIButton;
		if (m_IsOpen && button != null && button.IsFired(subject, args) && m_LanguageButtons.Contains(button))
		{
			SelectLanguage(button.m_ActionKey);
		}
	}
	#endregion

	#region Menu
	protected virtual void OpenDropdownMenu()
	{
		m_IsOpen = true;
		if (m_DropdownContainer != null)
		{
			m_DropdownContainer.SetActive(true);
		}
	}

	/// <summary>
	/// Closes the list.
	/// </summary>
	/// <param name="OnOpenView">True when the menu is closed because its view opens, rather than
	/// by the player.</param>
	protected virtual void CloseDropdownMenu(bool OnOpenView = false)
	{
		m_IsOpen = false;
		if (m_DropdownContainer != null)
		{
			m_DropdownContainer.SetActive(false);
		}
	}

	/// <summary>
	/// Makes the language LocalizationManager's own and closes the list.
	/// </summary>
	protected void SelectLanguage(string languageCode)
	{
		LocalizationManager.Instance.CurrentLanguage = languageCode;
		RefreshCurrentLanguage();
		CloseDropdownMenu();
	}

	protected void RefreshCurrentLanguage()
	{
		if (m_CurrentLanguageText != null)
		{
			m_CurrentLanguageText.text = LocalizationManager.Instance.GetLanguageName(LocalizationManager.Instance.CurrentLanguage);
		}
	}
	#endregion
}
