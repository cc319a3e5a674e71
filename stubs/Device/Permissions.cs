// Stands in for the device plug-in's runtime permissions (Android's phone and storage permissions).
// There is no permission dialog here: a request is answered at once with what is granted, which is
// everything unless SetPermissionGranted says otherwise.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Checks and requests the permissions the game needs.
/// </summary>
public static class Permissions
{
	#region Types
	public enum eMediaType
	{
		PHONE,
		STORAGE,
	}
	#endregion

	#region Fields
	private static HashSet<eMediaType> s_DeniedPermissions = new HashSet<eMediaType>();
	#endregion

	#region Constructors
	static Permissions()
	{
		// Every permission is granted again when the engine is reset.
		EngineHost.Resetting += () => s_DeniedPermissions.Clear();
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Sets whether the user has granted a permission (all are granted until this says otherwise).
	/// </summary>
	public static void SetPermissionGranted(eMediaType mediaType, bool isGranted)
	{
		if (isGranted)
		{
			s_DeniedPermissions.Remove(mediaType);
		}
		else
		{
			s_DeniedPermissions.Add(mediaType);
		}
	}

	/// <summary>
	/// True when both the phone and the storage permissions are granted.
	/// </summary>
	public static bool AreRequiredPermissionsGranted()
	{
		return !s_DeniedPermissions.Contains(eMediaType.PHONE) && !s_DeniedPermissions.Contains(eMediaType.STORAGE);
	}

	/// <summary>
	/// Asks for a permission; the answer is sent, as a message named callbackMethodName, to the
	/// active object named callbackObjectName.
	/// </summary>
	public static void RequestPermission(eMediaType mediaType, string callbackObjectName, string callbackMethodName)
	{
		Debug.Log("Permissions: " + mediaType + " requested, " + (s_DeniedPermissions.Contains(mediaType) ? "denied" : "granted"));

		GameObject callbackObject = GameObject.Find(callbackObjectName);
		if (callbackObject != null)
		{
			callbackObject.SendMessage(callbackMethodName, null, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			Debug.LogError("Permissions: no object named " + callbackObjectName + " to answer");
		}
	}
	#endregion
}
