/// <summary>
/// A wardrobe tray: the selection sound stays off until AllowOnSelectedSFX, so the item selected
/// when the step opens is chosen silently.
/// </summary>
public class WardrobeTrayController : TrayController
{
	#region Members
	protected bool m_IsOnSelectedSFXAllowed = false;
	#endregion

	#region Public Methods
	public virtual void AllowOnSelectedSFX()
	{
		m_IsOnSelectedSFXAllowed = true;
	}
	#endregion

	#region TrayController Inherited Methods
	protected override bool OnSelectedSFXCheck()
	{
		return m_IsOnSelectedSFXAllowed;
	}
	#endregion
}
