/*
 * Points the main camera at this object for a photo, shows a flash after half a second, and calls
 * the done delegate after another half second. Initialize supplies the post-processing and flash
 * values, and StartPhotoPositionSequence begins the chain. Update drives both timers only while
 * the game is not paused, so a pause stretches the sequence.
 */
using System.Collections;
using UnityEngine;

public class PhotoPosition : MonoBehaviour
{
    private const float MOVE_TO_FLASH_TIME = 0.5f;
    private const float FLASH_TO_END_TIME = 0.5f;   // HUCK: Need this time in case the state changes before the flash completes

    public delegate void OnPhotoFlashDone();

    private OnPhotoFlashDone m_OnPhotoFlashDone;

    private Timer m_MoveToFlashTimer = new Timer(0);
    private Timer m_FlashToEndTimer = new Timer(0);

    private CameraPostProcessing m_MainCameraPostProcessing = null;

    [Header("CameraSize")]
    [SerializeField]
    private float m_CameraSize = 384;

    private float m_FlashIntensity;

    private float m_FlashTransparency;

    public OnPhotoFlashDone OnPhotoFlashDoneDelegate
    {
        set { m_OnPhotoFlashDone = value; }
    }

    public void Update()
    {
        if (!PauseManager.Instance.IsPaused)
        {
            if (m_MoveToFlashTimer != null)
            {
                m_MoveToFlashTimer.Update();
            }
            if (m_FlashToEndTimer != null)
            {
                m_FlashToEndTimer.Update();
            }
        }
    }

    public void Initialize(CameraPostProcessing cameraPostProcess, float intensity, float transparency)
    {
        m_MainCameraPostProcessing = cameraPostProcess;
        m_FlashIntensity = intensity;
        m_FlashTransparency = transparency;
    }

    public void StartPhotoPositionSequence()
    {
        CameraManager.Instance.MainCamera.transform.position = new Vector3(transform.position.x, transform.position.y, CameraManager.Instance.MainCamera.transform.position.z);
        // Tilt is this object's z angle plus a random -10..10 degrees, scaled by the saved
        // modifier; e.g. (20 + 4) times 0.5 gives 12, and a modifier of 0 keeps the camera level.
        CameraManager.Instance.MainCamera.transform.eulerAngles = new Vector3(0, 0, (transform.eulerAngles.z + Random.Range(-10f, 10f)) * SaveManager.Instance.PhotoSequenceModifier);
        CameraManager.Instance.MainCamera.orthographicSize = m_CameraSize;

        m_MoveToFlashTimer.m_OnDone = PhotoFlash;
        m_MoveToFlashTimer.Start(MOVE_TO_FLASH_TIME);
    }

    private void PhotoFlash()
    {
        // Without Initialize the flash is skipped, but the second timer still runs, so the done
        // delegate fires anyway.
        if (m_MainCameraPostProcessing != null)
        {
            m_MainCameraPostProcessing.ShowPhotoFlash(m_FlashIntensity, m_FlashTransparency);
        }

        m_FlashToEndTimer.m_OnDone = OnPhotoFlashTimerDone;
        m_FlashToEndTimer.Start(FLASH_TO_END_TIME);
    }

    private void OnPhotoFlashTimerDone()
    {
        if (m_OnPhotoFlashDone != null)
        {
            m_OnPhotoFlashDone.Invoke();
        }
    }

    private IEnumerator TakePhoto()
    {
        return null;
    }
}
