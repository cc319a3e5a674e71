using UnityEngine;

/// <summary>
/// A button that stays on or off: each firing flips it, and while it is on it shows its toggled
/// sprite instead of the up sprite. A ToggleButtonGroup sets its buttons on and off itself.
/// </summary>
public class UIToggleButton : UIButton
{
	#region Inspector Members
	public string m_ButtonToggledSpriteName;

	[SerializeField]
	protected bool m_IsToggled = false;
	#endregion

	#region Properties
	protected override string UpSpriteName
	{
		get { return m_IsToggled && !string.IsNullOrEmpty(m_ButtonToggledSpriteName) ? m_ButtonToggledSpriteName : m_ButtonUpSpriteName; }
	}
	#endregion

	#region Toggle
	/// <summary>
	/// Turns the button on or off without firing it.
	/// </summary>
	public void SetToggled(bool toggled)
	{
		m_IsToggled = toggled;
		if (m_IsEnabled)
		{
			SwitchSprite(UpSpriteName);
		}
	}

	/// <summary>
	/// Flips the button, then fires it, so observers see the new state.
	/// </summary>
	public override void OnButtonFire()
	{
		SetToggled(!m_IsToggled);
		base.OnButtonFire();
	}
	#endregion
}
