// Stands in for the device plug-in's native web view. There is no browser here: the page is logged.
using UnityEngine;

/// <summary>
/// Opens web pages in a native view.
/// </summary>
public static class NativeWebViewManager
{
	#region Public Methods
	public static void NativeWebViewShowView(string url)
	{
		Debug.Log("NativeWebViewManager: show " + url);
	}
	#endregion
}
