/// <summary>
/// A button of the gallery popup (such as save) that is switched off while its action runs.
/// </summary>
public class GalleryActionButton : UIButton
{
	#region Public Methods
	/// <summary>
	/// Active, the button takes touches and shows its up sprite; inactive, it shows its disabled
	/// sprite and ignores touches.
	/// </summary>
	public virtual void ToggleButtonActive(bool isActive)
	{
		SetEnabled(isActive);
	}
	#endregion
}
