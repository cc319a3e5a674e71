/*
 * A reveal that snaps the photo to a fixed world position at a reveal scale and shows it. It then
 * tweens the photo back to where it sat, using iTween, while playing a slot sound. Completion is
 * signalled by OnRevealingComplete, which is called from whichever tween runs longer.
 */
using System.Collections;

using UnityEngine;

public class GhoulleryRevealPhoto : GhoulleryReveal
{
    // Constants
    private static readonly Vector3 REVEAL_POSITION = new Vector3(0.0f, 0.0f, -50.0f);
    private static readonly Vector3 LARGE_SCALE = new Vector3(3.0f, 3.0f, 1.0f);
    private const float MOVE_TIME = 1.0f;
    private const float SCALE_TIME = 1.0f;
    private const string PHOTO_TO_SLOT_SFX_PATH = "MHFF_GH_PhotoInGhoullery";

    // Cached
    protected Vector3 m_InitPosition = Vector3.zero;
    protected Vector3 m_InitLocalScale = Vector3.one;

    // Editor variables
    [Header("Position Variables")]
    [SerializeField]
    protected Vector3 m_RevealPosition = REVEAL_POSITION;
    [SerializeField]
    private float m_MoveTime = MOVE_TIME;
    
    [Header("Scale Variables")]
    [SerializeField]
    protected bool m_AbsoluteScale = true;
    [SerializeField]
    protected Vector3 m_RevealScale = LARGE_SCALE;
    [SerializeField]
    private float m_ScaleTime = SCALE_TIME;

    // Revealing
    protected override void StartRevealing()
    {
        // Save init position for post-reveal
        m_InitPosition = transform.position;
        // The start is captured on every reveal, so the return target is wherever the photo sat
        // when the reveal began.
        m_InitLocalScale = transform.localScale;

        // Set reveal position and scale
        transform.position = m_RevealPosition;
        if (m_AbsoluteScale)
        {
            // Absolute scale uses m_RevealScale as it is, for example (3,3,1).
            transform.localScale = m_RevealScale;
        }
        else
        {
            // Relative scale multiplies each axis. For example, a start scale of (0.5,0.5,1) times
            // (3,3,1) gives (1.5,1.5,1).
            transform.localScale = Vector3.Scale(m_InitLocalScale, m_RevealScale);
        }

        // Turn it back on
        gameObject.SetActive(true);

        // Add to slot
        AddToPhotoSlot(m_InitPosition, m_InitLocalScale);
    }

    // UTILITIES BELOW
    protected void AddToPhotoSlot(Vector3 position, Vector3 scale)
    {
        Hashtable moveToArgs = new Hashtable();
        moveToArgs.Add("position", position);
        // The move works in world space, matching transform.position captured above. The scale
        // tween works in local space.
        moveToArgs.Add("islocal", false);
        moveToArgs.Add("time", m_MoveTime);
        moveToArgs.Add("easetype", iTween.EaseType.easeOutQuad);

        Hashtable scaleToArgs = new Hashtable();
        scaleToArgs.Add("scale", scale);
        scaleToArgs.Add("islocal", true);
        scaleToArgs.Add("time", m_ScaleTime);
        scaleToArgs.Add("easetype", iTween.EaseType.easeOutQuad);

        // Find the longer timer
        if (m_ScaleTime > m_MoveTime)
        {
            scaleToArgs.Add("oncomplete", ON_REVEAL_COMPLETE_FUNC_NAME);
            scaleToArgs.Add("oncompletetarget", gameObject);
        } 
        else
        {
            moveToArgs.Add("oncomplete", ON_REVEAL_COMPLETE_FUNC_NAME);
            moveToArgs.Add("oncompletetarget", gameObject);
        }

        // Do the move
        iTween.MoveTo(gameObject, moveToArgs);
        iTween.ScaleTo(gameObject, scaleToArgs);
        
        // Trigger the sound
        AudioManager.Instance.PlaySFX(PHOTO_TO_SLOT_SFX_PATH, false, 0f, 1f);
    }
}
