/*
 * Shows one chain, counts it down hit by hit, and plays a particle burst on each hit. Initialize
 * stores the settings and either calls Reset at once or schedules it on m_InitialDelayTimer, which
 * Update advances only while the game is not paused. Reset restores the hit points and plays the
 * appearing animation. Each Burst takes one hit point, moves the particle system onto
 * m_ParticleParent and starts PlayAfterMoving. PlayAfterMoving plays the particles under the
 * current view and then puts them back under the parent recorded by Initialize.
 */
using UnityEngine;
using System.Collections;
using TelraTia.Extensions;

public class RequestBubbleChain : MonoBehaviour
{
    #region Constants
    private const string CHAIN_APPEARING_ANIMATION_NAME = "apprearing";
    private const string CHAIN_DISAPPEARING_ANIMATION_NAME = "dissapearing";
    #endregion //Constants

    #region Delgates and Enums
    public delegate void OnBubbleAppeared();
    #endregion //Delgates and Enums

    #region Member Variables
    /// <summary>
    /// Burst overwrites this on every call, so it holds only the coroutine from the latest hit, and
    /// that is the one OnDestroy stops.
    /// </summary>
    private StoppableCoroutine m_PlayAfterMoveCoroutine;
    /// <summary>
    /// Where the particle system sits before any burst, kept at Initialize so that overlapping
    /// bursts all put it back there and not under the view.
    /// </summary>
    private Transform m_ParticleSystemParent;
    #endregion //Member Variables

    #region Member Variables
    //Delegates
    protected OnBubbleAppeared m_OnBubbleAppeared;

    //Hit points of this chain
    protected int m_StartHitPoints;
    /// <summary>
    /// Counts down from m_StartHitPoints. For example, with 2 hits per chain the second Burst
    /// brings it to 0 and marks the chain burst.
    /// </summary>
    protected int m_HitPoints;
    protected bool m_IsBurst;

    //Audioclips
    protected AudioClip m_ChainsAppearingSFX;

    //Can we play the sfx?
    protected bool m_CanPlaySFX;
    #endregion //Member Variables

    #region References
    [SerializeField]
    protected Transform m_ParticleParent;
    [SerializeField]
    protected ParticleSystem m_ParticleSystem;
    [SerializeField]
    protected Animation m_Animation;
    [SerializeField]
    protected AudioClip m_ChainBreakSound;
    #endregion // References

    #region Timers
    //Used for delays
    protected Timer m_InitialDelayTimer = new Timer(0);
    #endregion //Timers

    #region Properties
    public bool IsBurst { get { return m_IsBurst; } }
    #endregion //Properties

    #region Monobehaviour Functions
    /// <summary>
    /// Stops the running particle coroutine so it does not keep running after the chain is
    /// destroyed.
    /// </summary>
    void OnDestroy()
    {
        if (m_PlayAfterMoveCoroutine != null)
        {
            m_PlayAfterMoveCoroutine.Stop();
            m_PlayAfterMoveCoroutine = null;
        }
    }

    /// <summary>
    /// The delay timer only advances while unpaused, so pausing also holds back a chain that has
    /// not appeared yet.
    /// </summary>
    public void Update()
    {
        if (PauseManager.Instance.IsPaused == false)
        {
            if (m_InitialDelayTimer != null)
            {
                m_InitialDelayTimer.Update();
            }
        }
    }
    #endregion //Monobehaviour Functions

    #region Coroutines
    IEnumerator PlayAfterMoving()
    {
        // Waits one frame after Burst has moved the particle system before reparenting it and
        // playing it.
        yield return null;

        Transform oldParent = m_ParticleSystemParent;
        // While playing, the particles sit under the current view's transform rather than under
        // the chain's own hierarchy.
        m_ParticleSystem.transform.parent = FlowManager.Instance.CurrentView.transform;
        m_ParticleSystem.Play();
        // After one full duration the particles go back under the recorded parent at its local
        // origin.
        yield return new WaitForSeconds(m_ParticleSystem.duration);
        m_ParticleSystem.transform.parent = oldParent;
        m_ParticleSystem.transform.localPosition = Vector3.zero;
    }
    #endregion //Coroutines

    #region Public Functions
    /// <summary>
    /// Must run before any Burst, because it records the particle parent. RequestBubble passes a
    /// delay of 0.2 × index, so the third chain (index 2) appears after 0.4 s.
    /// </summary>
    public virtual void Initialize(AudioClip appearingSFX, int hitPoints = 1, OnBubbleAppeared onBubbleAppeared = null, float delay = 0.0f, bool playSFX = false)
    {
        m_ChainsAppearingSFX = appearingSFX;
        m_StartHitPoints = hitPoints;
        m_OnBubbleAppeared = onBubbleAppeared;
        m_CanPlaySFX = playSFX;
        m_ParticleSystemParent = m_ParticleSystem.transform.parent;

        if (delay > 0.0f)
        {
            m_InitialDelayTimer.m_OnDone = Reset;
            m_InitialDelayTimer.Start(delay);
        }
        else
        {
            Reset();
        }
    }

    /// <summary>
    /// Also called directly when a pooled bubble is reused, with the clip, callback and hit points
    /// stored by the last Initialize. The appeared callback fires before the hit points are
    /// restored.
    /// </summary>
    public virtual void Reset()
    {
        if(m_CanPlaySFX)
        {
            AudioManager.Instance.PlaySFX(m_ChainsAppearingSFX);
        }

        if (m_OnBubbleAppeared != null)
        {
            m_OnBubbleAppeared();
        }

        m_HitPoints = m_StartHitPoints;
        m_IsBurst = false;
        m_Animation.Play(CHAIN_APPEARING_ANIMATION_NAME);
    }

    public virtual void Burst()
    {
        // The test below uses <= 0, so extra Burst calls after zero keep IsBurst true and replay
        // the disappearing animation.
        m_HitPoints--;

        // Takes x and y from m_ParticleParent but keeps the particle system's own z.
        m_ParticleSystem.transform.position = new Vector3(m_ParticleParent.position.x, m_ParticleParent.position.y, m_ParticleSystem.transform.position.z);
        m_PlayAfterMoveCoroutine = this.StartStoppableCoroutine(PlayAfterMoving(), true);

        //Play sound on chain break
        if (m_ChainBreakSound != null)
        {
            AudioManager.Instance.PlaySFX(m_ChainBreakSound);
        }

        //out of hit points, break the chain and play the animation
        if (m_HitPoints <= 0)
        {
            // Reset clears m_IsBurst again when the chain is reused.
            m_IsBurst = true;
            m_Animation.Play(CHAIN_DISAPPEARING_ANIMATION_NAME);
        }
    }
    #endregion // Public Functions
}
