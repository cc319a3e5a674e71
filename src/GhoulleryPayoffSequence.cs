using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Animates the gold-foil cutout from off to full, then calls back after a delay.
/// </summary>
public class GhoulleryPayoffSequence : MonoBehaviour
{
    public delegate void RevealCompleteDelegate();
    public RevealCompleteDelegate m_RevealCompleteDelegate = null;

    public const string GOLD_MATERIAL_REVEAL_PROPERTY = "_Cutout";
    private const float GOLD_REVEAL_DELAY = 0.5f;
    private const float GOLD_REVEAL_TIME = 2.0f;
    /// <summary>
    /// Cutout runs from 1.0 (gold hidden) down to 0.01 (fully shown).
    /// </summary>
    public const float GOLD_REVEAL_FULL = 0.01f;
    public const float GOLD_REVEAL_OFF = 1.0f;

    // Components
    [SerializeField]
    private ParticleSystem m_ParticleReveal = null;
    [SerializeField]
    private GameObject[] m_GlitterParticles = null;

    // Private references
    private Timer m_Timer = null;
    private Timer m_LerpTimer = null;

    // Editor references
    [Header("Timing")]
    [Tooltip("Sets a delay before and after a reveal")]
    [SerializeField]
    private float m_RevealDelay = GOLD_REVEAL_DELAY;
    [SerializeField]
    private float m_RevealTime = GOLD_REVEAL_TIME;

    [Header("Payoffs")]
    // Material Renderers
    [SerializeField]
    private List<Renderer> m_Renderers = new List<Renderer>();

    // Updates
    void Update()
    {
        if (m_Timer != null)
        {
            m_Timer.Update();
        }

        if (m_LerpTimer != null)
        {
            m_LerpTimer.Update();
        }
    }

    // Set up reveal sequence renderers and call back delegate
    public void StartPayoffSequence(RevealCompleteDelegate onCompleteDelegate, params Renderer[] extraRevealRenderers)
    {
        // Add any extra renderers to the list of things to reveal
        if (extraRevealRenderers != null)
        {
            // Extra renderers are appended and never removed, so repeated calls keep growing the
            // list.
            m_Renderers.AddRange(extraRevealRenderers);
        }

        m_RevealCompleteDelegate = onCompleteDelegate;

        if (m_ParticleReveal != null)
        {
            m_ParticleReveal.Play();
        }

        // Sequence: delay, lerp over m_RevealTime, set full, delay again, then the completion
        // callback.
        StartTimer(m_RevealDelay, StartReveal);
    }

    /// <summary>
    /// Defaults to false, which hides the gold and turns glitter off.
    /// </summary>
    public void EnableGoldMaterial(bool isEnabled = false)
    {
        // Turn on the gold
        float reveal = GOLD_REVEAL_OFF;

        if (isEnabled)
        {
            reveal = GOLD_REVEAL_FULL;
        }

        // Loop through our renderers and set their materials
        foreach(Renderer goldRenderer in m_Renderers)
        {
            if (goldRenderer.material.HasProperty(GOLD_MATERIAL_REVEAL_PROPERTY))
            {
                goldRenderer.material.SetFloat(GOLD_MATERIAL_REVEAL_PROPERTY, reveal);
            }
        }

        EnableGlitter(isEnabled);
    }

    // static so it can be used in other places without having the script
    public static void SetRevealRatio(float ratio, params Renderer[] goldFoilRenderers)
    {
        // Loop through our renderers and set their materials
        foreach(Renderer goldRenderer in goldFoilRenderers)
        {
            if (goldRenderer.material.HasProperty(GOLD_MATERIAL_REVEAL_PROPERTY))
            {
                goldRenderer.material.SetFloat(GOLD_MATERIAL_REVEAL_PROPERTY, ratio);
            }
        }
    }

    // Start revealing
    void StartReveal()
    {
        // Start the lerp timer
        StartLerpTimer(m_RevealTime, Revealing, RevealFinished);

        // Start a reveal for the glitter particles
        StartTimer(m_RevealTime - 0.8f, () => EnableGlitter());
    }

    // Revealing Gold
    void Revealing()
    {
        // Get the ratio of time spent to total time
        float revealRatio = m_LerpTimer.TimeSpent / m_LerpTimer.StartTime;
        
        // Loop through our renderers and set their materials
        foreach(Renderer goldRenderer in m_Renderers)
        {
            if(goldRenderer.material.HasProperty(GOLD_MATERIAL_REVEAL_PROPERTY))
            {
                goldRenderer.material.SetFloat(GOLD_MATERIAL_REVEAL_PROPERTY, Mathf.Lerp(GOLD_REVEAL_OFF, GOLD_REVEAL_FULL, revealRatio));
            }
        }
    }
    
    // Reveal Done
    void RevealFinished()
    {
        // Loop through our renderers and set their materials
        foreach(Renderer goldRenderer in m_Renderers)
        {
            if(goldRenderer.material.HasProperty(GOLD_MATERIAL_REVEAL_PROPERTY))
            {
                // Sets the exact end value, since the last lerp update may stop short of ratio 1.
                goldRenderer.material.SetFloat(GOLD_MATERIAL_REVEAL_PROPERTY, GOLD_REVEAL_FULL);
            }
        }

        // Reuses m_Timer, replacing the glitter timer if it is still pending.
        StartTimer(m_RevealDelay, FinishReveal);
    }

    // Finish revealing
    void FinishReveal()
    {
        if (m_RevealCompleteDelegate != null)
        {
            m_RevealCompleteDelegate();
        }
    }

    // Show Glint
    void EnableGlitter(bool isEnabled = true)
    {
        if (m_GlitterParticles == null)
        {
            return;
        }

        foreach(GameObject glitter in m_GlitterParticles)
        {
            glitter.SetActive(isEnabled);
        }
    }

    // Timers
    void StartTimer(float length, Timer.OnDone onDoneCallback = null)
    {
        // Only one delay timer runs at a time; starting one stops the previous.
        ClearTimer();

        m_Timer = new Timer(length);
        m_Timer.m_OnDone = onDoneCallback;
        m_Timer.Start();
    }

    void ClearTimer()
    {
        if (m_Timer != null)
        {
            m_Timer.Stop();
            m_Timer = null;
        }
    }

    // lerp Timers
    void StartLerpTimer(float length, Timer.OnUpdate onUpdateCallback = null, Timer.OnDone onDoneCallback = null)
    {
        ClearLerpTimer();
        
        m_LerpTimer = new Timer(length);
        m_LerpTimer.m_OnUpdate = onUpdateCallback;
        m_LerpTimer.m_OnDone = onDoneCallback;
        m_LerpTimer.Start();
    }

    void ClearLerpTimer()
    {
        if (m_LerpTimer != null)
        {
            m_LerpTimer.Stop();
            m_LerpTimer = null;
        }
    }
}
