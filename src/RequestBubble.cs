using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

//The bubble is the container for the request chains
public class RequestBubble : MonoBehaviour
{
    #region Constants
    //Anim clip names
    private const string BUBBLE_IDLE_ANIMATION_NAME = "cloudIdle";
    /// <summary>
    /// The start and end constants hold each other's clip names, so ShowBubble plays "bubble end"
    /// and PopBubble plays "bubble start".
    /// </summary>
    private const string BUBBLE_START_ANIMATION_NAME = "bubble end";
    private const string BUBBLE_END_ANIMATION_NAME = "bubble start";
    private const string BUBBLE_APPEARING_ANIMATION_NAME = "apprearing";
    /// <summary>
    /// The hit clip shares its name with the chain's disappearing clip, and the appearing clip with
    /// the chain's appearing clip.
    /// </summary>
    private const string BUBBLE_HIT_ANIMATION_NAME = "dissapearing";

    //Delays
    private const float BETWEEN_CHAINS_DELAY = 0.2f;
    /// <summary>
    /// The longer spacing is used only when ActivateChains is called with isFTUX set.
    /// </summary>
    private const float BETWEEN_CHAINS_DELAY_FTUX = 1.0f;
    #endregion //Constnats

    #region Enums and Delegates
    public delegate void OnBubbleEvent(RequestBubble requestBubble);

    public enum eBubbleState
    {
        CREATED,
        START,
        CENTER,
        CENTER_LOCKED,
        MENTOR_NO_LINE,
        MENTOR_WITH_LINE,
        MENTOR_LOCKED_WTIH_LINE,
        REVEALED_IN_PANEL,
        REVEALED_MENTOR_NO_LINE,
        REVEALED_MENTOR_WITH_LINE,
    }
    #endregion //Enums and Delegates

    #region Member Variables
    //State
    protected eBubbleState m_BubbleState = eBubbleState.CREATED;

    //Delegates
    protected OnBubbleEvent m_OnBubbleLineShown;
    protected OnBubbleEvent m_OnBubbleChainsShown;
    protected OnBubbleEvent m_OnBubbleRevealed;
    protected OnBubbleEvent m_OnBubbleLineBurst;
    protected OnBubbleEvent m_OnBubbleHit;

    //Stored in variables for rezet
    protected int m_NumberOfStartingChains;
    /// <summary>
    /// Defaults to one hit so a chain bursts on its first Burst call until Initialize sets another
    /// count.
    /// </summary>
    protected int m_NumberOfHitsPerChain = 1;

    //The active chains in this bubble
    protected List<RequestBubbleChain> m_ActiveChains = new List<RequestBubbleChain>();

    #region Collider
    [Header("Collider")]
    [SerializeField]
    protected BoxCollider2D m_BoxCollider2D;
    #endregion //Collider

    #region Request Sprite
    [Header("Request Sprite")]
    [SerializeField]
    protected BudgeSprite m_RequestSprite;
    #endregion //Request Sprite

    #region Mentor Skullet
    [Header("Mentor Skullet")]
    [SerializeField]
    protected MentorSkullet m_MentorSkullet;
    #endregion //Mentor Skullet

    #region Bubble Line
    [Header("Bubble Line")]
    [SerializeField]
    protected RequestBubbleLine m_BubbleLine;
    #endregion //Bubble Line

    #region Animation
    [Header("Animation")]
    [SerializeField]
    protected Animation m_Animation;
    #endregion //Animation

    #region SFX
    [Header("SFX")]
    [SerializeField]
    protected AudioClip m_BurstSound;
    [SerializeField]
    protected AudioClip m_BubbleAppearingSFX;
    #endregion //SFX

    #region Chains
    [Header("Chains")]
    [SerializeField]
    protected RequestBubbleChainWithLock m_Lock;
    [SerializeField]
    protected List<RequestBubbleChain> m_Chains;
    [SerializeField]
    protected List<AudioClip> m_ChainSFXs;
    #endregion //Chains

    #region Pulse
    [Header("Pulse")]
    [SerializeField]
    protected PulseObject m_Pulse;
    #endregion //Pulse
    #endregion //Member Variables

    #region Properties
    public eBubbleState BubbleState { get { return m_BubbleState; } }
    public RequestBubbleChainWithLock Lock { get { return m_Lock; } }
    public int NumberOfChainsLeft { get { return m_ActiveChains.Count; } }
    #endregion //Properties

    //Timers
    protected Timer m_ChainsTimer = new Timer(0);

    #region Monobehaviour Functions
    public void Update()
    {
        if(PauseManager.Instance.IsPaused == false)
        {
            if(m_ChainsTimer != null)
            {
                m_ChainsTimer.Update();
            }
        }
    }
    #endregion //Monobehaviour Functions

    #region Public Functions
    //Initializes the bubble with the right chains
    public void Initialize(int indexOfBubble, int numberOfChains, int numberOfHitsPerChain, OnBubbleEvent onBubbleLineShown = null, OnBubbleEvent onBubbleChainsShown = null, OnBubbleEvent onBubbleLineBurst = null, OnBubbleEvent OnBubbleHit = null, OnBubbleEvent onBubbleRevealed = null, bool useTelemetry = false)
    {
        //Hide them till needed
        m_Animation.gameObject.SetActive(false);
        m_RequestSprite.gameObject.SetActive(false);

        //Load request sprite
        LoadRequestIcon(indexOfBubble, useTelemetry);

        //Store delegates
        m_OnBubbleLineShown = onBubbleLineShown;
        m_OnBubbleChainsShown = onBubbleChainsShown;
        m_OnBubbleLineBurst = onBubbleLineBurst;
        m_OnBubbleHit = OnBubbleHit;
        m_OnBubbleRevealed = onBubbleRevealed;

        m_NumberOfStartingChains = numberOfChains;
        m_NumberOfHitsPerChain = numberOfHitsPerChain;

        //Copy in chains to start with
        for (int i = 0; i < m_NumberOfStartingChains; i++)
        {
            // Chains are taken from the front of m_Chains, so numberOfChains must not exceed
            // m_Chains.Count or this throws. Active chains are added to the existing list without
            // clearing it first.
            m_ActiveChains.Add(m_Chains[i]);
        }

        //Setup the line of bubbles
        m_BubbleLine.OnAllLineBubblesShownDelegate = OnBubbleLineShownCallback;
        // These two delegates must be set before the line is initialized so its shown and popped
        // events reach this bubble.
        m_BubbleLine.OnAllLineBubblesPoppedDelegate = OnBubbleLineBurstCallback;
        m_BubbleLine.Initialize();
    }

    //Shows the line of bubbles (used for FTUX)
    public void ShowBubbleLine()
    {
        m_BubbleLine.StartShowSequence();
    }

    //Shows the bubble
    public void ShowBubble(bool showMentorSkullet)
    {
        m_Animation.gameObject.SetActive(true);
        m_Animation.Play(BUBBLE_START_ANIMATION_NAME);

        //Play sound effect
        AudioManager.Instance.PlaySFX(m_BubbleAppearingSFX);

        //Show or hide the mentor skullet
        if(showMentorSkullet)
        {
            m_MentorSkullet.Initialize(m_Lock.Mentor);
        }
        else
        {
            m_MentorSkullet.Hide();
        }
    }

    //Pops the bubble
    public float PopBubble()
    {
        // The clip's length is returned so the caller can wait for the pop to finish.
        m_Animation.Play(BUBBLE_END_ANIMATION_NAME);

        //Return length of animation
        return m_Animation[BUBBLE_END_ANIMATION_NAME].length;
    }

    //Inflates one chain
    public void InflateBubble()
    {
        // Hits are ignored unless the bubble has been put into the locked-with-line state through
        // ChangeState.
        if (m_BubbleState == eBubbleState.MENTOR_LOCKED_WTIH_LINE)
        {
            if (m_ActiveChains.Count > 0)
            {
                // Chains are hit from the end of the active list, so the last one shown is the
                // first to take damage.
                m_ActiveChains[m_ActiveChains.Count - 1].Burst();

                //Remove chain if it broke all the way
                if (m_ActiveChains[m_ActiveChains.Count - 1].IsBurst)
                {
                    //Play animation
                    m_Animation.Play(BUBBLE_HIT_ANIMATION_NAME);

                    //Remove chain
                    m_ActiveChains.RemoveAt(m_ActiveChains.Count - 1);

                    //If this is the last chain, reveal
                    if (m_ActiveChains.Count == 0)
                    {
                        // RevealBubble changes the state, which ends InflateBubbleToFull's loop.
                        RevealBubble();
                    }
                        //Otherwise invoke hit callback
                    else if(m_OnBubbleHit != null)
                    {
                        // The hit callback fires only when a whole chain breaks and at least one
                        // chain is still left.
                        m_OnBubbleHit(this);
                    }
                }
            }
        }
    }

    //Inflates all chains at once
    public void InflateBubbleToFull()
    {
        // Both conditions are checked so the loop stops once the chains run out or the state
        // changes. If the state stayed locked while a chain never reported IsBurst, the loop would
        // not end.
        while (m_ActiveChains.Count > 0 && m_BubbleState == eBubbleState.MENTOR_LOCKED_WTIH_LINE)
        {
            InflateBubble();
        }
    }

    //Shows all the chains inside the bubble
    public void ActivateChains(bool withDelay = false, bool isFTUX = false, bool playSFX = false)
    {
        if(m_ActiveChains.Count > 0)
        {
            float delay = (isFTUX) ? BETWEEN_CHAINS_DELAY_FTUX : BETWEEN_CHAINS_DELAY;

            //Listen to the last chain being done
            m_ChainsTimer.m_OnDone = OnChainsAppearedCallback;

            //Show them
            for (int i = 0; i < m_ActiveChains.Count; i++)
            {
                float waitTime = 0.0f;

                if(withDelay)
                {
                    // Chains are staggered by index: with 3 chains and a 0.2 s step they start at
                    // 0, 0.2 and 0.4 s.
                    waitTime = delay * i;
                }

                //Initialize each one
                m_ActiveChains[i].Initialize(GetAudioClipForChain(i), m_NumberOfHitsPerChain, PlayBubbleAppearingAnimation, waitTime, playSFX);
            }

            //Start a timer based on the amount of chains
            if(withDelay)
            {
                // The timer waits for the last chain's start plus one appearing clip. For example,
                // 3 chains at 0.2 s with a 0.5 s clip give 0.4 + 0.5 = 0.9 s.
                m_ChainsTimer.Start(((m_ActiveChains.Count - 1) * delay) + m_Animation[BUBBLE_APPEARING_ANIMATION_NAME].length);
            }
            else
            {
                m_ChainsTimer.Start(m_Animation[BUBBLE_APPEARING_ANIMATION_NAME].length);
            }
        }
        else
        {
            //No chains left, invoke behavior
            OnChainsAppearedCallback();
        }
    }

    //Resets the bubble for reuse by the pool
    public void ResetBubble()
    {
        if(NumberOfChainsLeft < m_NumberOfStartingChains)
        {
            int numberOfActiveChains = 0;

            //Reset and lock in the chains that have burst
            for (int i = m_ActiveChains.Count; i < m_NumberOfStartingChains; i++)
            {
                m_Chains[i].Reset();
                m_ActiveChains.Add(m_Chains[i]);
                numberOfActiveChains++;
            }
        }
    }

    //Set the visible judge icon parented to request icon, play the anim
    public void SetJudgingIcon(GameObject gameObject)
    {
        gameObject.transform.parent = m_RequestSprite.transform;
        // Centred on the request icon with a small negative z so it sorts in front of it.
        gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, -0.1f);

        //Play the animation if it has one
        Animation anim = gameObject.GetComponent<Animation>();
        if (anim != null)
        {
            anim.Play();
        }
    }

    //This is called when the player max'ed out
    public void RevealBubble(bool playAppearingAnimation = false)
    {
        //No more inflating, we're straight at max
        m_BoxCollider2D.enabled = false;

        // RevealBubble sets REVEALED_IN_PANEL whatever the current state is. The collider is
        // disabled first so further taps are not taken.
        m_BubbleState = eBubbleState.REVEALED_IN_PANEL;

        //Show and play appearance anim if needed
        if(playAppearingAnimation)
        {
            m_Animation.gameObject.SetActive(true);
            m_Animation.Play(BUBBLE_APPEARING_ANIMATION_NAME);
        }

        //Hide mentor skullet
        m_MentorSkullet.Hide();

        //Show request icon
        m_RequestSprite.gameObject.SetActive(true);

        //Continue whatever should happen
        if(m_OnBubbleRevealed != null)
        {
            // On the last chain this callback is reached through InflateBubble, so it fires
            // instead of the hit callback.
            m_OnBubbleRevealed(this);
        }
    }

    //Pops the line of bubbles
    public void PopLineBubbles()
    {
        m_BubbleLine.PopBubbles();

        //You're popping apart a blob of chains, so we play this sound
        if(m_BurstSound != null)
        {
            AudioManager.Instance.PlaySFX(m_BurstSound);
        }
    }

    //Removes all delegates
    public void RemoveDelegates()
    {
        // m_OnBubbleChainsShown is not cleared here.
        m_OnBubbleRevealed = null;
        m_OnBubbleHit = null;
        m_OnBubbleLineBurst = null;
        m_OnBubbleLineShown = null;
    }

    //Changes the bubble state to correctly generate score values
    public void ChangeState(eBubbleState state)
    {
        m_BubbleState = state;
    }

    //Pulse!
    public void Pulse()
    {
        m_Pulse.StartPulse(0f);
    }
    #endregion //Public Functions

    #region Private Functions
    //Callback for chain appearing
    private void PlayBubbleAppearingAnimation()
    {
        // The clip is rewound first so it replays from the start even if it is still playing from
        // the previous chain.
        m_Animation[BUBBLE_APPEARING_ANIMATION_NAME].time = 0.0f;
        m_Animation.Play(BUBBLE_APPEARING_ANIMATION_NAME);
    }

    //Sets the sprite on the request icon
    private void LoadRequestIcon(int indexOfRequestItem, bool useTelemetry)
    {
        //Get sprite
        BudgeSpriteAtlasData atlasData = (Resources.Load(StepManager.Instance.GameFlow.CurrentRequest.RequestItems[indexOfRequestItem].ItemPath) as GameObject).GetComponent<BudgeSpriteAtlasData>();

        //Check if we got the gameobject
        if(atlasData != null)
        {
            //Set proper sprite
            string spriteName = StepManager.Instance.GameFlow.CurrentRequest.RequestItems[indexOfRequestItem].RequestValue;

            m_RequestSprite.SwitchCollectionAndSprite(atlasData, spriteName);

            if(useTelemetry)
            {
                Telemetry.JudgesItems_Served(spriteName, StepManager.Instance.GameFlow.Character.ToString());
            }
        }
    }

    //Returns the right audioclip to play based on the chain we are popping
    private AudioClip GetAudioClipForChain(int indexOfChain)
    {
        //If we have less than 4 chains, skip the first clip
        int offset = 0;
        
        // With fewer than four active chains the first clip is skipped, so chain 0 gets clip 1.
        if (m_ActiveChains.Count < 4)
        {
            offset = 1;
        }

        // Indices past the end of the clip list return null, so the chain gets no appearing sound.
        if(indexOfChain + offset < m_ChainSFXs.Count)
        {
            return m_ChainSFXs[indexOfChain + offset];
        }
        else
        {
            return null;
        }
    }
    #endregion //Private Functions

    #region Callbacks and Deletates
    //Callbacks
    private void OnBubbleLineShownCallback()
    {
        if(m_OnBubbleLineShown != null)
        {
            m_OnBubbleLineShown(this);
        }
    }
    private void OnChainsAppearedCallback()
    {
        if(m_OnBubbleChainsShown != null)
        {
            m_OnBubbleChainsShown(this);
        }
    }
    private void OnBubbleLineBurstCallback()
    {
        if(m_OnBubbleLineBurst != null)
        {
            m_OnBubbleLineBurst(this);
        }
    }
    #endregion //Callbacks and Deletates

    #region Coroutines
    //Waits a frame before showing the line of bubbles
    private IEnumerator StartBubbleLineShowSequenceCoroutine()
    {
        // Waits one frame before starting the line's show sequence.
        yield return null;

        m_BubbleLine.StartShowSequence();
    }
    #endregion //Coroutines
}
