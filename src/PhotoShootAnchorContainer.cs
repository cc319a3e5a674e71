/*
 * Creates one photo anchor per inspector entry, reveals them one after another, then slides them
 * to the center and later shrinks them toward the ghoullery spot. A reveal runs the anchor's
 * coroutine to take and show its photo, with a flash and a shutter sound when the shot is taken.
 * The anchor's reveal-done callback advances m_CurrentPhotoRevealIndex and restarts a 0.15 second
 * delay that calls the next reveal. Once the index passes the last anchor, the owner's delegate
 * fires. Initialize must run before StartPhotoRevealSequence so the timer callback and anchors
 * exist, and timers advance only while unpaused.
 */
using System.Collections.Generic;
using UnityEngine;
using TelraTia.Extensions;

public class PhotoShootAnchorContainer : MonoBehaviour
{
    public delegate void OnPhotoRevealDone();
    public delegate void OnPhotosFitToGhoullery();

    private const string PHOTO_ANCHOR_PREFAB_PATH = "Prefabs/PhotoshootPayoff/PhotoshootPhotoAnchor";

    private readonly Vector3 SHRINK_TO_GHOULLERY_SCALE = new Vector3(0.5f, 0.5f, 1.0f);
    private readonly Vector3 MOVE_TO_GHOULLERY_POSITION = new Vector3(18, 50, 0);

    private const float DELAY_BETWEEN_PHOTOS = 0.15f;
    private const float SLIDE_TO_CENTER_TIME = 0.35f;
    private const float SHRINK_TO_GHOULLERY_TIME = 0.5f;
    private const float TARGET_SCALE = 0.394f;

    private readonly Vector2 TARGET_OFFSET = new Vector2(0.33f, 0.514f);

    [Header("PhotoShoot Camera")]
    [SerializeField]
    private Camera m_PhotoshootCamera = null;

    [Header("Anchor Parent")]
    [SerializeField]
    private Transform m_AnchorParent;

    [Header("AnchorValues")]
    [SerializeField]
    private List<AnchorValues> m_AnchorValues = new List<AnchorValues>();

    [Header("Flash")]
    [SerializeField]
    [Range(0.0f, 2.0f)]
    [Tooltip("Values over 1 only affect the amount of time the flash takes")]
    private float m_FlashIntensity;

    [SerializeField]
    [Range(0.0f, 1.0f)]
    private float m_FlashTransparency;

    private CameraPostProcessing m_MainCameraPostProcessing;

    [Header("SFX")]
    [SerializeField]
    private AudioClip[] m_CameraSFXs = null;

    [SerializeField]
    private AudioClip m_FitToGhoullerySFX = null;

    /// <summary>
    /// -1 means no sound has been picked yet, so the first pick is never bumped.
    /// </summary>
    private int m_LastCameraSFXIndexUsed = -1;

    private OnPhotoRevealDone m_OnPhotoRevealDone;
    private OnPhotosFitToGhoullery m_OnPhotosFitToGhoullery;

    private int m_CurrentPhotoRevealIndex = 0;
    private Timer m_PhotoRevealDelayTimer = new Timer(0f);

    /// <summary>
    /// Each reveal removes the pose it used, so no two photos share a pose, and the four poses
    /// cover four reveals.
    /// </summary>
    private List<IdleAnimationCharacterBehaviour> m_PhotoPoseBehaviours = new List<IdleAnimationCharacterBehaviour>
    {
        new PhotoPoseBehaviour1(),
        new PhotoPoseBehaviour2(),
        new PhotoPoseBehaviour3(),
        new PhotoPoseBehaviour4()
    };

    private List<PhotoshootPhotoAnchor> m_PhotoShootAnchors = new List<PhotoshootPhotoAnchor>();

    private Timer m_LerpTimer;

    /// <summary>
    /// Per-photo settings from the inspector, handed to each anchor's Initialize: the starting
    /// pose, the camera offset and size used for the shot, and where the photo ends up when
    /// revealed.
    /// </summary>
    [System.Serializable]
    public class AnchorValues
    {
        [Header("Tag")]
        [SerializeField]
        private string m_Focus = null;

        [Header("Start Values")]
        [SerializeField]
        private Vector3 m_StartPosition;

        [SerializeField]
        private Vector3 m_Rotation;

        [Header("Photo Values")]
        [SerializeField]
        [Tooltip("Offset from the CharactersPosition")]
        private Vector3 m_CameraOffset;

        [SerializeField]
        [Range(0, 384)]
        private float m_CameraSize;

        [Header("Reveal Values")]
        [SerializeField]
        private Vector3 m_RevealPosition;

        public Vector3 StartPosition { get { return m_StartPosition; } }

        public Vector3 RevealPosition { get { return m_RevealPosition; } }

        public Vector3 CameraOffset
        {
            get { return m_CameraOffset; }
            set { m_CameraOffset = value; }
        }
        public float CameraSize
        {
            get { return m_CameraSize; }
            set { m_CameraSize = value; }
        }

        public Vector3 Rotation { get { return m_Rotation;} }
    }

    public OnPhotoRevealDone OnPhotoRevealDoneDelegate
    {
        get { return m_OnPhotoRevealDone; }
        set { m_OnPhotoRevealDone = value; }
    }

    public void Update()
    {
        if (PauseManager.Instance.IsPaused)
        {
            return;
        }

        if (m_PhotoRevealDelayTimer != null)
        {
            m_PhotoRevealDelayTimer.Update();
        }

        if (m_LerpTimer != null)
        {
            m_LerpTimer.Update();
        }
    }

    public void Initialize()
    {
        m_PhotoRevealDelayTimer.m_OnDone = TryRevealNextPhoto;
        SetupPhotoAnchors();

        m_MainCameraPostProcessing = CameraManager.Instance.MainCamera.GetComponent<CameraPostProcessing>();
    }

    public void StartPhotoRevealSequence()
    {
        TryRevealNextPhoto();
    }

    public void SlidePhotosToCenter()
    {
        for (int i = 0; i < m_PhotoShootAnchors.Count; i++)
        {
            // Keeps each anchor's own z so their stacking order survives the slide.
            iTween.MoveTo(m_PhotoShootAnchors[i].gameObject, new Vector3(0, 0, m_PhotoShootAnchors[i].transform.position.z), SLIDE_TO_CENTER_TIME);
            iTween.RotateTo(m_PhotoShootAnchors[i].gameObject, Vector3.zero, SLIDE_TO_CENTER_TIME);
        }
    }

    public void FitPhotosToGhoullery(OnPhotosFitToGhoullery onPhotosFitToGhoullery = null)
    {
        // Reset so the next shutter pick is never bumped.
        m_LastCameraSFXIndexUsed = -1;

        m_OnPhotosFitToGhoullery = onPhotosFitToGhoullery;

        for (int i = 0; i < m_PhotoShootAnchors.Count; i++)
        {
            // Only the first anchor's tween reports completion; all the tweens share one duration,
            // so that single callback marks the whole group done.
            if (i == 0)
            {
                iTween.ScaleTo(m_PhotoShootAnchors[i].gameObject, iTween.Hash("scale", SHRINK_TO_GHOULLERY_SCALE, "time", SHRINK_TO_GHOULLERY_TIME, "oncompletetarget", gameObject, "oncomplete", "OnPhotosFitToGhoulleryCallback"));
            }
            else
            {
                iTween.ScaleTo(m_PhotoShootAnchors[i].gameObject, SHRINK_TO_GHOULLERY_SCALE, SHRINK_TO_GHOULLERY_TIME);
            }
            
            // Local space, so the target is relative to each anchor's parent.
            iTween.MoveTo(m_PhotoShootAnchors[i].gameObject, iTween.Hash("position", MOVE_TO_GHOULLERY_POSITION, "time", SHRINK_TO_GHOULLERY_TIME, "islocal", true));
        }

        // Runs alongside the tweens for the same half second, cropping the last anchor's photo.
        StartLerpTimer(SHRINK_TO_GHOULLERY_TIME, LerpMaterialValues, EndLerpMaterialValues);

        AudioManager.Instance.PlaySFX( m_FitToGhoullerySFX );
    }

    private void SetupPhotoAnchors()
    {
        for (int i = 0; i < m_AnchorValues.Count; i++)
        {
            PhotoshootPhotoAnchor newPhotoAnchor = (Instantiate(Resources.Load(PHOTO_ANCHOR_PREFAB_PATH)) as GameObject).GetComponent<PhotoshootPhotoAnchor>();

            // An instance whose prefab lacks the component is skipped, so later list indexes no
            // longer line up with m_AnchorValues.
            if (newPhotoAnchor != null)
            {
                m_PhotoShootAnchors.Add(newPhotoAnchor);
                newPhotoAnchor.transform.parent = m_AnchorParent;
                newPhotoAnchor.OnPhotoRevealDoneDelegate = OnPhotoDoneReveal;
                newPhotoAnchor.Initialize(m_AnchorValues[i]);
                // Set after Initialize so only z changes; anchor i sits at -i, giving each anchor
                // a distinct depth in list order.
                newPhotoAnchor.transform.localPosition = new Vector3(newPhotoAnchor.transform.localPosition.x, newPhotoAnchor.transform.localPosition.y, -i);
            }
        }
    }

    private void TryRevealNextPhoto()
    {
        // With no anchors this goes straight to the done delegate, so the sequence ends on the
        // first call.
        if (m_CurrentPhotoRevealIndex < m_PhotoShootAnchors.Count)
        {
            // Unity's int Range excludes the upper bound, so this picks among the poses still
            // left.
            int poseBehaviourIndex = Random.Range(0, m_PhotoPoseBehaviours.Count);

            // Kick off reveal sequence on anchor
            this.StartStoppableCoroutine(m_PhotoShootAnchors[m_CurrentPhotoRevealIndex].TakeAndRevealPhoto(m_PhotoshootCamera, m_PhotoPoseBehaviours[poseBehaviourIndex], OnPhotoTaken), true);

            // Remove used pose
            m_PhotoPoseBehaviours.RemoveAt(poseBehaviourIndex);
        }
        else if (m_OnPhotoRevealDone != null)
        {
            m_OnPhotoRevealDone();
        }
    }

    private void OnPhotoTaken()
    {
        if (m_MainCameraPostProcessing != null)
        {
            // The shutter sound plays only when the flash can show, and both depend on the main
            // camera having post-processing.
            m_MainCameraPostProcessing.ShowPhotoFlash(m_FlashIntensity, m_FlashTransparency);
            PlayCameraSFX();
        }
    }

    private void PlayCameraSFX()
    {
        // A repeat of the last clip is bumped to the next one, wrapping around; e.g. with three
        // clips, last 2 and pick 2, the pick becomes 0. With one clip the same sound repeats.
        int randomSFX = Random.Range(0, m_CameraSFXs.Length);
        if (randomSFX == m_LastCameraSFXIndexUsed)
        {
            randomSFX = (randomSFX + 1) % m_CameraSFXs.Length;
        }
        m_LastCameraSFXIndexUsed = randomSFX;
        
        AudioManager.Instance.PlaySFX(m_CameraSFXs[randomSFX]);
    }

    private void OnPhotoDoneReveal()
    {
        // Called by each anchor when its reveal finishes; the short delay spaces the photos before
        // TryRevealNextPhoto runs again.
        m_CurrentPhotoRevealIndex++;
        m_PhotoRevealDelayTimer.Start(DELAY_BETWEEN_PHOTOS);
    }

    private void OnPhotosFitToGhoulleryCallback()
    {
        if (m_OnPhotosFitToGhoullery != null)
        {
            m_OnPhotosFitToGhoullery.Invoke();
        }
    }

    private void LerpMaterialValues()
    {
        // TimeSpent over StartTime is the progress, and Lerp clamps it to 0..1. Halfway, the scale
        // is 1 + (0.394 - 1) * 0.5 = 0.697 and the offset is (0.165, 0.257), zooming the texture
        // into a sub-region.
        var lerpCompletion = m_LerpTimer.TimeSpent/m_LerpTimer.StartTime;

        if (m_PhotoShootAnchors.Count >= 1)
        {
            m_PhotoShootAnchors[m_PhotoShootAnchors.Count - 1].PhotoMesh.material.mainTextureScale = new Vector2(Mathf.Lerp(1, TARGET_SCALE, lerpCompletion), Mathf.Lerp(1, TARGET_SCALE, lerpCompletion));
            m_PhotoShootAnchors[m_PhotoShootAnchors.Count - 1].PhotoMesh.material.mainTextureOffset = new Vector2(Mathf.Lerp(0, TARGET_OFFSET.x, lerpCompletion), Mathf.Lerp(0, TARGET_OFFSET.y, lerpCompletion));
        }
    }

    private void EndLerpMaterialValues()
    {
        // Sets the exact end values, since the last update may land short of full progress.
        if (m_PhotoShootAnchors.Count >= 1)
        {
            m_PhotoShootAnchors[m_PhotoShootAnchors.Count - 1].PhotoMesh.material.mainTextureScale = new Vector2(TARGET_SCALE, TARGET_SCALE);
            m_PhotoShootAnchors[m_PhotoShootAnchors.Count - 1].PhotoMesh.material.mainTextureOffset = TARGET_OFFSET;
        }
    }

    private void StartLerpTimer(float length, Timer.OnUpdate onUpdateCallback = null, Timer.OnDone onDoneCallback = null)
    {
        // Stops any earlier lerp so only one drives the material at a time.
        ClearLerpTimer();

        m_LerpTimer = new Timer(length);
        m_LerpTimer.m_OnUpdate = onUpdateCallback;
        m_LerpTimer.m_OnDone = onDoneCallback;
        m_LerpTimer.Start();
    }

    private void ClearLerpTimer()
    {
        if (m_LerpTimer != null)
        {
            m_LerpTimer.Stop();
            m_LerpTimer = null;
        }
    }
}
