/*
 * Adds open and close sounds to the language dropdown.
 */
using UnityEngine;

public class RentaNiaLanguageDropDownMenu : LanguageDropdownMenu 
{
	[Header("SFX")]
	[SerializeField]
	private AudioClip m_OpenDropDownSFX;
	[SerializeField]
	private AudioClip m_CloseDropDownSFX;
	
	/// <summary>
	/// The close sound plays only if the menu was opened through this class since the last close,
	/// so closing a menu that is already closed makes no sound.
	/// </summary>
	private bool m_OpenedMenu;
	
	protected override void OpenDropdownMenu ()
	{
		base.OpenDropdownMenu();
		m_OpenedMenu = true;
		AudioManager.Instance.PlaySFX(m_OpenDropDownSFX);
	}
	
	protected override void CloseDropdownMenu (bool OnOpenView = false)
	{
		base.CloseDropdownMenu(OnOpenView);
		
		if (m_OpenedMenu)
		{
			AudioManager.Instance.PlaySFX(m_CloseDropDownSFX);
		}
		
		m_OpenedMenu = false;
	}
}
