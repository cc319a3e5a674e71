// Stands in for the device plug-in's native popup listener interface (see Utils.cs).

/// <summary>
/// Receives the button pressed on a native popup.
/// </summary>
public interface INativePopupListener
{
	/// <summary>The popup's second button was pressed.</summary>
	void OnNativePopupOtherButton(string message);

	/// <summary>The popup's cancel button was pressed.</summary>
	void OnNativePopupCancel(string message);
}
