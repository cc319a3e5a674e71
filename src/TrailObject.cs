/*
 * Moves a trail and a 2D box collider to follow the pointer while the primary mouse button or a
 * touch is held, and plays a looping sound for the length of the swipe. Update starts a swipe on
 * button down only when Enabled is true, follows the pointer while the button is held, and ends
 * the swipe on release. GetTrailPosition follows one tracked finger among several touches and
 * switches to another moving finger when the tracked one stops moving. The looping sound is keyed
 * by the GameObject's name in the AudioManager.
 */
using UnityEngine;

[RequireComponent(typeof(TrailRenderer))]
[RequireComponent(typeof(BoxCollider2D))]
public class TrailObject : MonoBehaviour
{
    #region Editor Field
    protected TrailRenderer m_TrailRenderer;
    [SerializeField, Header("Trail looping sound")]
    protected AudioClip m_LoopingStart;
    [SerializeField]
    protected AudioClip m_LoopingSound;
    [SerializeField]
    protected AudioClip m_LoopingEnd;
    /// <summary>
    /// Z coordinate forced onto every trail position after the screen-to-world conversion.
    /// </summary>
    [SerializeField]
    protected float m_TrailDepth = -50;
    #endregion

    #region Private Fields
    /// <summary>
    /// True while a swipe started with Enabled set is in progress; the collider is on only during
    /// that time.
    /// </summary>
    private bool m_MouseButtonDown = false;
    private BoxCollider2D m_BoxCollider;
    private bool m_Enabled;
    /// <summary>
    /// Trail time read in Awake and restored on every frame without a finger switch.
    /// </summary>
    private float m_TrailTime;
    /// <summary>
    /// fingerId of the touch the trail follows; -1 means none, and it returns to -1 whenever no
    /// touches remain.
    /// </summary>
    private int m_PriorityFingerId = -1;
    #endregion

    #region Properties
    public bool Enabled
    {
        get { return m_Enabled; }
        // Disabling mid-swipe ends the looping sound. Enabling while the button is already held
        // resumes following at once with the collider on, but does not restart the sound.
        set
        {
            if (m_MouseButtonDown && value == false)
            {
                EndLoopingSFX();
            }
            m_Enabled = value;
            m_MouseButtonDown = value && Input.GetMouseButton(0);
            m_BoxCollider.enabled = value && Input.GetMouseButton(0);
        }
    }
    public AudioClip LoopingStart
    {
        get { return m_LoopingStart; }
        set { m_LoopingStart = value; }
    }
    public AudioClip LoopingSound
    {
        get { return m_LoopingSound; }
        set { m_LoopingSound = value; }
    }
    public AudioClip LoopingEnd
    {
        get { return m_LoopingEnd; }
        set { m_LoopingEnd = value; }
    }
    #endregion

    #region MonoBehaviour
    protected virtual void Awake()
    {
        m_TrailRenderer = GetComponent<TrailRenderer>();
        m_BoxCollider = GetComponent<BoxCollider2D>();
        // The collider starts off and is enabled only while a swipe is in progress.
        m_BoxCollider.enabled = false;
        m_TrailTime = m_TrailRenderer.time;
    }

    protected virtual void OnDisable()
    {
        // Stops the swipe's looping sound if the object is disabled mid-swipe.
        if (!AudioManager.IsInstanceNull && AudioManager.Instance.IsLoopingSFXPlaying(gameObject.name))
        {
            AudioManager.Instance.StopLoopingSFX(gameObject.name, false);
        }
    }

    protected void OnDestroy()
    {
        if (m_LoopingSound != null && !AudioManager.IsInstanceNull && null != gameObject && AudioManager.Instance.IsLoopingSFXPlaying(gameObject.name))
        {
            AudioManager.Instance.StopLoopingSFX(gameObject.name, false);
        }
    }

    protected virtual void Update()
    {
        // Paused frames skip everything, including the release check; a release made during the
        // pause is handled on the first unpaused frame, because the held test fails then.
        if (PauseManager.Instance.IsPaused)
        {
            return;
        }
        Vector3 mousePos = GetTrailPosition();
        mousePos.z = m_TrailDepth;


        if (Input.GetMouseButtonDown(0) && Enabled)
        {
            m_MouseButtonDown = true;
            // Jumps to the press point before enabling the collider, so the swipe starts where the
            // pointer landed.
            transform.position = mousePos;
            m_BoxCollider.enabled = true;

            // Start and end clips are used only when a looping clip is set; without one the swipe
            // is silent.
            if (m_LoopingSound != null)
            {
                AudioManager.Instance.PlayLoopingSFX(gameObject.name, m_LoopingStart, m_LoopingSound, m_LoopingEnd, AudioManager.Instance.SFXVolume, false);
            }
        }

        if (Input.GetMouseButton(0) && m_MouseButtonDown)
        {
            transform.position = mousePos;
        }

        // The !GetMouseButton test also ends a swipe when the release frame itself was missed.
        if (Input.GetMouseButtonUp(0) || !Input.GetMouseButton(0))
        {
            if (m_MouseButtonDown)
            {
                if (m_LoopingSound && AudioManager.Instance.IsLoopingSFXPlaying(gameObject.name))
                {
                    EndLoopingSFX();
                }
                m_MouseButtonDown = false;
                m_BoxCollider.enabled = false;
            }
        }
    }

    protected virtual void EndLoopingSFX()
    {
        AudioManager.Instance.StopLoopingSFX(gameObject.name, false);
    }
    #endregion

    #region Private Functions
    /// <summary>
    /// Uses the mouse position when there are no touches. Otherwise the first touch becomes tracked
    /// if none is. If the tracked finger did not move this frame, the last moving touch becomes
    /// tracked, and the trail time is -1 for that frame only. The result is the tracked finger's
    /// position if present, else touch 0's.
    /// </summary>
    private Vector3 GetTrailPosition()
    {
        Vector3 position = Input.mousePosition;
        bool hasPriorityFinger = false;
        bool newPriorityFinger = false;
        if (m_PriorityFingerId == -1 && Input.touchCount > 0)
        {
            m_PriorityFingerId = Input.GetTouch(0).fingerId;
        }
        for (int i = 0; i < Input.touchCount; i++)
        {
            if (Input.GetTouch(i).phase == TouchPhase.Moved)
            {
                if (Input.GetTouch(i).fingerId == m_PriorityFingerId)
                {
                    hasPriorityFinger = true;
                }
            }
        }
        if (!hasPriorityFinger)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Input.GetTouch(i).phase == TouchPhase.Moved)
                {
                    if (Input.GetTouch(i).fingerId != m_PriorityFingerId)
                    {
                        m_PriorityFingerId = Input.GetTouch(i).fingerId;
                        newPriorityFinger = true;
                    }
                }
            }
        }
        if (newPriorityFinger)
        {
            m_TrailRenderer.time = -1;
        }
        else
        {
            m_TrailRenderer.time = m_TrailTime;
        }
        if (Input.touchCount > 0)
        {
            position = Input.GetTouch(0).position;
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Input.GetTouch(i).fingerId == m_PriorityFingerId)
                {
                    position = Input.GetTouch(i).position;
                }
            }
        }
        else
        {
            m_PriorityFingerId = -1;
        }
        // Screen positions arrive with z of 0, so Update overwrites the depth with m_TrailDepth
        // after this conversion.
        position = CameraManager.Instance.MainCamera.ScreenToWorldPoint(position);
        return position;
    }
    #endregion
}
