using UnityEngine;

/// <summary>
/// Hides or reveals an object by animation, with an optional delay, and reports completion with its
/// object id.
/// </summary>
public class GhoulleryReveal : MonoBehaviour
{
    // Constants
    private const string DEFAULT_HIDE_ANIMATION_NAME = "Hide";
    private const string DEFAULT_REVEAL_ANIMATION_NAME = "Reveal";
    protected const string ON_REVEAL_COMPLETE_FUNC_NAME = "OnRevealingComplete";

    // Delegates
    public delegate void RevealCompleteDelegate(string objectId);
    public RevealCompleteDelegate m_RevealCompleteDelegate = null;

    // Cached
    protected Animation m_Animation = null;
    private Timer m_Timer = null;
    private string m_RevealObjectId = string.Empty;

    // Editor variables
    [SerializeField]
    protected float m_RevealDelay = 0.0f;
    [SerializeField]
    protected string m_HideAnimationName = DEFAULT_HIDE_ANIMATION_NAME;
    [SerializeField]
    protected string m_RevealAnimationName = DEFAULT_REVEAL_ANIMATION_NAME;

    // Initialize
    protected virtual void Awake()
    {
        m_Animation = GetComponent<Animation>();
    }

    // Update (timer)
    protected virtual void Update()
    {
        // Check if we've hit our timer count
        if (m_Timer != null)
        {
            m_Timer.Update();
        }
    }

    // Revealing and Hiding
    public void Hide()
    {
        // Stop any existing timer
        if (m_Timer != null)
        {
            m_Timer.Stop();
            m_Timer = null;
        }

        // Start hiding
        StartHiding();
    }

    /// <summary>
    /// An empty id keeps the previous one, so the callback reports the last non-empty id given.
    /// </summary>
    public void Reveal(string objectId = "")
    {
        if (!string.IsNullOrEmpty(objectId))
        {
            m_RevealObjectId = objectId;
        }

        // Stop any existing timer
        if (m_Timer != null)
        {
            m_Timer.Stop();
            m_Timer = null;
        }

        // Check if there's a delay, otherwise animate
        if (m_RevealDelay > 0.0f)
        {
            m_Timer = new Timer(m_RevealDelay);
            m_Timer.m_OnDone = StartRevealing;
            m_Timer.Start();
        }
        else
        {
            StartRevealing();
        }
    }

    // Hide via animation
    protected virtual void StartHiding()
    {
        // Without a matching hide clip the object is simply deactivated.
        if (m_Animation != null && m_Animation[m_HideAnimationName])
        {
            m_Animation.Play(m_HideAnimationName);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    // Reveal via animation
    protected virtual void StartRevealing()
    {
        if (m_Animation != null && m_Animation[m_RevealAnimationName])
        {
            // Add event at the end of the clip
            AnimationEvent revealCompleteEvent = new AnimationEvent();
            revealCompleteEvent.time = m_Animation[m_RevealAnimationName].length;
            revealCompleteEvent.functionName = ON_REVEAL_COMPLETE_FUNC_NAME;
            // The clip is shared, so the completion event is added to it once, for every reveal.
            if (System.Array.Find(m_Animation[m_RevealAnimationName].clip.events, clipEvent => clipEvent.functionName == ON_REVEAL_COMPLETE_FUNC_NAME) == null)
            {
                m_Animation[m_RevealAnimationName].clip.AddEvent(revealCompleteEvent);
            }

            // Play Animation
            m_Animation.Play(m_RevealAnimationName);
        }
        else
        {
            // Without a reveal clip the object is turned on and completes at once.
            gameObject.SetActive(true);
            OnRevealingComplete();
        }
    }

    // Animation Event
    protected void OnRevealingComplete()
    {
        // Clear timer
        m_Timer = null;

        // Callback
        if (m_RevealCompleteDelegate != null)
        {
            m_RevealCompleteDelegate(m_RevealObjectId);
        }
    }
}
