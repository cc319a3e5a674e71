/*
 * Gates startup on device permissions, then starts the download and leaves for the launcher scene
 * once the file at the main OBB path exists. Awake asks for the phone permission. Its result
 * triggers the storage request, and that result leads to Initialize; if both permissions were
 * already granted, Initialize runs at once. Initialize shows a popup whose cancel quits when
 * permissions are still missing; otherwise it starts the download and quits if the download fails.
 * LateUpdate polls for the file every frame, whichever stage is running.
 */
using System.IO;
using System.Collections.Generic;
using SpriteList = System.Collections.Generic.List<UnityEngine.Sprite>;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

using UnityEngine.UI;

public class OBBPreDownloader : MonoBehaviour, INativePopupListener
{
    private const string m_PermissionsTitle = "Not All Required Permissions Are Enabled";

    private const string m_PermissionsMessage = "The application cannot run without the Phone and Storage permissions enabled.  Please go to the settings and enable these permissions.";

    private const string m_PermissionsOk = "Ok";

    // Use this for initialization
    private void Awake ()
    {
        RequestPermissions();
    }

    private void RequestPermissions()
    {
        if (!Permissions.AreRequiredPermissionsGranted())
        {
            Permissions.RequestPermission(Permissions.eMediaType.PHONE, gameObject.name, "FirstPermissionResult");
        }
        else
        {
            Initialize();
        }
    }

    /// <summary>
    /// Called by name through the string passed in RequestPermissions, so renaming it means
    /// changing that string too; it chains the storage request whatever the phone answer was.
    /// </summary>
    public void FirstPermissionResult()
    {
        Permissions.RequestPermission(Permissions.eMediaType.STORAGE, gameObject.name, "OnRequestPermissionsResult");
    }

    public void OnRequestPermissionsResult()
    {
        Initialize();
    }

    private void Initialize()
    {
        // Checked again here because the request callbacks run whether or not the user granted
        // anything.
        if (!Permissions.AreRequiredPermissionsGranted())
        {
            Utils.ShowNativePopup(OBBPreDownloader.m_PermissionsTitle, OBBPreDownloader.m_PermissionsMessage, OBBPreDownloader.m_PermissionsOk, null, gameObject);
        }
        else
        {
            OBBDownloader.Instance.Init("YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY");

            OBBDownloader.Instance.m_DownloadFailed += delegate (string msg)
            {
                Application.Quit();
            };

            OBBDownloader.Instance.DownloadOBB();
        }
    }

    private void LateUpdate()
    {
        if (File.Exists(OBBDownloader.Instance.GetMainOBBPath()))
        {
            SceneManager.LoadScene("Scenes/AppLauncher");
        }
    }

    public void OnNativePopupOtherButton(string message)
    {
    }
    public void OnNativePopupCancel(string message)
    {
        Application.Quit();
    }
}
