// Stands in for the device plug-in's Utils: the native popup. There is no screen or user here: the
// popup is logged and closed at once with its cancel button, which is reported to the listener.
using UnityEngine;

/// <summary>
/// Native device helpers.
/// </summary>
public static class Utils
{
	#region Public Methods
	/// <summary>
	/// Shows a native popup; the INativePopupListener components of the listener object hear
	/// which button closed it (here always the cancel button, with its label).
	/// </summary>
	public static void ShowNativePopup(string title, string message, string cancelButtonText, string otherButtonText, GameObject listener)
	{
		Debug.Log("Native popup: " + title + " - " + message + " [" + cancelButtonText + "]" + (otherButtonText != null ? " [" + otherButtonText + "]" : string.Empty));

		if (listener == null)
		{
			return;
		}
		foreach (MonoBehaviour behaviour in listener.GetComponents<MonoBehaviour>())
		{
			INativePopupListener popupListener = behaviour as INativePopupListener;
			if (popupListener != null)
			{
				popupListener.OnNativePopupCancel(cancelButtonText);
			}
		}
	}
	#endregion
}
