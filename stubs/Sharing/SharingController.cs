// Stands in for SharingController, the sharing plug-in's calls into the device. This machine has no
// photo library: saving a picture fails, and the failure is reported through SharingManager.
using UnityEngine;

/// <summary>
/// Sends pictures to the device's photo library.
/// </summary>
public static class SharingController
{
	#region Public Methods
	/// <summary>
	/// Saves a picture to the photo library; the result arrives through
	/// SharingManager.m_SharingResult.
	/// </summary>
	public static void AddToPhotoLibrary(Texture2D picture, string pictureName)
	{
		Debug.Log("SharingController: no photo library, " + pictureName + " not saved");

		SharingManager.sSharingDelegate result = new SharingManager.sSharingDelegate();
		result.m_Succeeded = false;
		result.m_Message = "No photo library";
		SharingManager.Instance.ReportResult(result);
	}
	#endregion
}
