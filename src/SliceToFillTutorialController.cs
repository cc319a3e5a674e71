using UnityEngine;
using System.Collections;
using SlicingMinigameEngine;
using TelraTia.Extensions;



/// <summary>
/// Slice to fill tutorial controller.
/// </summary>
[RequireComponent(typeof(ResourceAssetLoader.Loader))]
public class SliceToFillTutorialController : MonoBehaviour
{
    #region Delegates

    /// <summary>
    /// Delegate for when the tutorial has been completed.
    /// </summary>
    public delegate void OnTutorialCompletedDelegated();

    #endregion //Delegates

    #region Enums

    /// <summary>
    /// The tutorial stages.
    /// </summary>
    protected enum eTutorialStage
    {
        /// <summary>
        /// init the tutorial
        /// </summary>
        Init,
        /// <summary>
        /// Step 1. Bubble green.
        /// </summary>
        BubbleGreen,
        /// <summary>
        /// Step 2. Bubble blue.
        /// </summary>
        BubbleBlue,
        /// <summary>
        /// Step 3. Bubble red.
        /// </summary>
        BubbleRed,
        /// <summary>
        /// Step 4. Bubble bad.
        /// </summary>
        BubbleBad,
        /// <summary>
        /// Step 5. Tutorial completed.
        /// </summary>
        Finished
    }

    #endregion //Enums

    #region Constants

    // middle support lines distance
    private const float MIDDLE_RANGE = 30;

    #endregion // Constants

    #region Properties
    /// <summary>
    /// The only bubble alive in the tutorial. Each SpawnBubble call replaces it, and Update and
    /// WaitForRedXFinished act on it.
    /// </summary>
    protected SliceableObject m_CurrentBubble;

    #endregion //Properties

    #region Inspector variables

    /// <summary>
    /// The m_ trail object.
    /// </summary>
    [Header("Trail on Mouse Object")]
    [SerializeField]
    protected TrailObject m_TrailObject = null;

    [SerializeField]
    [Header("Bubbles Trajectory")]
    private Transform m_GoodBubbleStartPoint = null;

    [SerializeField]
    private Transform m_BadBubbleStartPoint = null;

    [SerializeField]
    private Transform m_Destination = null;

    [Header("Hint")]
    [SerializeField]
    protected HintController m_Hint;

    [SerializeField]
    private BudgeAnimatedSprite m_RedXHint = null; 

    #endregion //Inspector variables


    #region Member variables

    /// <summary>
    /// The loader.
    /// </summary>
    protected ResourceAssetLoader.Loader m_Loader;

    // flag to know if the current bubble is sliding to a destination
    protected bool m_CurrentBubbleSleeping = false;
    // flag to know if the tutorial has been completed
    protected bool m_TutorialCompleted = false;
    // flag that indicates if the tutorial has been paused to show it
    protected bool m_HasPausedForTutorial = false;

    // the current challenge level
    protected int m_ChallengeLevel;

    // the tutorial delegate callback
    protected OnTutorialCompletedDelegated m_OnTutorialCompleted = null;
    // the on bubble slice delegate callback
    protected SliceableObject.OnObjectSlicedDelegate m_OnBubbleSliced = null;

    /// <summary>
    /// m_InitialGravity
    /// </summary>
    protected Vector2 m_InitialGravity = Vector2.zero;

    /// <summary>
    /// The current tutorial stage.
    /// </summary>
    protected eTutorialStage m_CurrentStage = eTutorialStage.Init;
    #endregion //Member Variables

    #region Properties

    /// <summary>
    /// m_SelectedCharacter
    /// </summary>
    protected GameEnums.eCharacter m_SelectedCharacter;
	public GameEnums.eCharacter SelectedCharacter  
	{
		get { return m_SelectedCharacter; }
		set { m_SelectedCharacter = value; }
	}

    /// <summary>
    /// Gets a value indicating whether the tutorial was completed.
    /// </summary>
    /// <value><c>true</c> if tutorial completed; otherwise, <c>false</c>.</value>
    public bool TutorialCompleted
    {
        get
        {
            return m_TutorialCompleted;
        }
    }
    #endregion //Properties

    #region Main methods
    public virtual void Awake()
    {
        m_Loader = GetComponent<ResourceAssetLoader.Loader>();
    }	

    /// <summary>
    /// MonoBehaviour's Start
    /// </summary>
    public virtual void Start()
    {
        m_ChallengeLevel = RequestManager.Instance.GetNextChallengeLevel(StepManager.Instance.GameFlow.CurrentRequest.ActivityName);

        // load completed value
        m_TutorialCompleted = SaveManager.Instance.Load("SliceToFillTutorialCompleted", false);

        // Gravity is captured here because StartTutorial and the BubbleBad stage scale it and the
        // Finished stage restores it. Start must run before StartTutorial, or the scaled gravity
        // is zero.
        m_InitialGravity = Physics2D.gravity;
    }

    /// <summary>
    /// MonoBehaviour's OnDestroy
    /// </summary>
    protected virtual void OnDestroy()
    {
        m_GoodBubbleStartPoint = null;
        m_BadBubbleStartPoint = null;
        m_Destination = null;     
    }


    /// <summary>
    /// Control the bubble pause toshow the tutorial
    /// </summary>
    protected virtual void Update()
    {
        // Once completed, whether loaded from the save or by reaching Finished, the pause-and-hint
        // logic never runs again.
        if (m_TutorialCompleted)
        {
            return;
        }

        // if there is a moving bubble and the tutorial hasn't paused it yet
        if (!m_CurrentBubbleSleeping && m_CurrentBubble != null && !m_HasPausedForTutorial)
        {
            // if the current bubble has reached the middle of the view, pause it 
            if ((m_CurrentBubble.gameObject.name == "BubbleBad" || m_CurrentBubble.gameObject.name == "BubbleBlue") &&
                m_CurrentBubble.transform.position.x >= -MIDDLE_RANGE ||
                m_CurrentBubble.gameObject.name != "BubbleBad" && m_CurrentBubble.gameObject.name != "BubbleBlue" &&
                m_CurrentBubble.transform.position.x <= MIDDLE_RANGE
                )
            {
                m_CurrentBubble.Pause();
                // The bad bubble stays unsliceable while paused. It can only leave by despawning,
                // which SpawnBubble routes to OnBubbleSliced.
                m_CurrentBubble.m_CanBeSliced = m_CurrentBubble.gameObject.name != "BubbleBad";
                // Allows one pause per bubble. It is cleared only in
                // WaitForFinishedVOAndStartNextStage, after the voice line ends.
                m_HasPausedForTutorial = true;

                // show red x when the bad bubble is paused
                if (m_CurrentBubble.gameObject.name != "BubbleBad")
                {
                    // show hint
                    if (m_Hint != null)
                    {
                        m_Hint.transform.position = new Vector3(m_CurrentBubble.transform.position.x, m_CurrentBubble.transform.position.y, m_Hint.transform.position.z);
                        m_Hint.StartSlicingHint();
                    }
                }
                else
                {
                    // Unlike m_Hint, this has no null check, so it must be assigned for the
                    // BubbleBad stage.
                    m_RedXHint.gameObject.SetActive(true);
                    m_RedXHint.transform.position = new Vector3(m_CurrentBubble.transform.position.x, m_CurrentBubble.transform.position.y, m_RedXHint.transform.position.z);
                    m_RedXHint.Play();

                    // The bad bubble resumes only after the voice line has ended.
                    this.StartStoppableCoroutine(WaitForRedXFinished());
                }
            }
        }
    }
    #endregion //Main methods

    #region Public methods

    /// <summary>
    /// Starts the tutorial.
    /// </summary>
    /// <param name="onTutorialCompleted"></param>
    /// <param name="onBubbleSliced"></param>
    public void StartTutorial(OnTutorialCompletedDelegated onTutorialCompleted, SliceableObject.OnObjectSlicedDelegate onBubbleSliced)
    {
        // if the tutorial has been completed, do nothing
        if (m_TutorialCompleted)
        {
            return;
        }

        // Tutorial bubbles fall three times as fast, for example (0, -9.81) becomes (0, -29.43).
        // BubbleBad drops this to twice, and Finished restores m_InitialGravity.
        Physics2D.gravity = m_InitialGravity * 3;

        // This has no null check, so a TrailObject must be assigned in the inspector.
        m_TrailObject.Enabled = true;
        m_OnBubbleSliced = onBubbleSliced;

        // set the gravity
        Physics.gravity = new Vector3(0, -500, 0);
        
        m_OnTutorialCompleted = onTutorialCompleted;

        // The first call moves Init to BubbleGreen once any playing voice line has finished.
        this.StartStoppableCoroutine(WaitForFinishedVOAndStartNextStage());
    }
    #endregion //Public methods

    #region Private methods

    // waits for vo to finish
    protected IEnumerator WaitForRedXFinished()
    {
        // The red X is replayed every second while the voice line plays. If no voice line is
        // playing, it hides and the bubble resumes at once.
        while (VOController.Instance.IsVOPlaying)
        {
            yield return new WaitForSeconds(1);
            m_RedXHint.Play();
        }

        m_RedXHint.gameObject.SetActive(false);
        m_CurrentBubble.Resume();
    }

    /// <summary>
    /// Sets the initial slice bubble values.
    /// </summary>
    /// <param name="sliceableObject"></param>
    /// <param name="onBubbleSliced"></param>
    protected virtual void SetInitialSliceBubbleValues(SliceableObject sliceableObject, SliceableObject.OnObjectSlicedDelegate onBubbleSliced = null)
    {
		sliceableObject.PeekDestinations.Add (m_Destination);
        sliceableObject.SpawnPosition = sliceableObject.transform.position;      
        // The bubble despawns only after moving 500 units past the margins on either axis.
        sliceableObject.DespawnMargins = new Vector2(500, 500);
        sliceableObject.OnObjectSliced = onBubbleSliced;
        sliceableObject.OnObjectDespawned = null;
        // The bubble is kept inactive until SpawnBubble calls Spawn.
        sliceableObject.gameObject.SetActive(false);
    }

    /// <summary>
    /// Raises the bubble sliced event.
    /// </summary>
    /// <param name="bubble">Bubble.</param>
    protected void OnBubbleSliced(SliceableObject bubble)
    {
        if (m_Hint != null)
        {
            m_Hint.StopHint();
        }

        // This is also reached when the bad bubble despawns. That case is not reported to the
        // caller, so only real slices count.
        if (m_OnBubbleSliced != null && m_CurrentBubble.name != "BubbleBad")
        {
            m_OnBubbleSliced(bubble);
        }
        m_CurrentBubbleSleeping = false;
        // Every slice, and the bad bubble's despawn, advances exactly one stage.
        this.StartStoppableCoroutine(WaitForFinishedVOAndStartNextStage());
    }

    /// <summary>
    /// Waits for the vo to finish and starts the next tutorial stage.
    /// </summary>
    protected IEnumerator WaitForFinishedVOAndStartNextStage()
    {
        // we wait for the vo to finish
        while (VOController.Instance.IsVOPlaying)
        {
            yield return new WaitForSeconds(0.5f);
        }
        // This must be cleared before SetStage spawns the next bubble, or Update would never pause
        // it.
        m_HasPausedForTutorial = false;


        // if the tutorial is not finished yet, we start the next stage
        if (m_CurrentStage != eTutorialStage.Finished)
        {
            // The stage sequence follows the enum order: Init+1 is BubbleGreen, and BubbleBad+1 is
            // Finished. Reordering or inserting members changes the tutorial.
            SetStage(m_CurrentStage + 1);
        }
    }

    /// <summary>
    /// Starts the next stage of the tutorial.
    /// </summary>
    /// <param name="nextStage">Next stage.</param>
    protected void SetStage(eTutorialStage nextStage)
    {
        // Setting the current stage again does nothing, so no bubble is spawned twice.
        if (m_CurrentStage == nextStage)
        {
            return;
        }
        m_CurrentStage = nextStage;
        switch (m_CurrentStage)
        {
            // Only Lagoona and Spectra have voice lines. With any other character, the next stage
            // waits only for the slice.
            case eTutorialStage.BubbleGreen:
                // spawn a new bubble
                SpawnBubble("BubbleGreen", OnBubbleSliced, m_GoodBubbleStartPoint);

                //Determine what VO LagoonaBlue or Spectra has based on the character 
                if (m_SelectedCharacter == GameEnums.eCharacter.LAGOONA_BLUE)
                {
                    //Play VO
                    VOController.Instance.PlayVO(new VOController.sVOInfo("SLICING_GAME_LAGOONA_SLICING"), null);
                }
                else if (m_SelectedCharacter == GameEnums.eCharacter.SPECTRA_VONDERGEIST)
                {
                    VOController.Instance.PlayVO(new VOController.sVOInfo("SLICING_GAME_SPECTRA_SLICING"), null);
                }
                break;
            case eTutorialStage.BubbleBlue:
                // spawn a new bubble
                SpawnBubble("BubbleBlue", OnBubbleSliced, m_BadBubbleStartPoint);

                //Determine what VO LagoonaBlue or Spectra has based on the character 
                if (m_SelectedCharacter == GameEnums.eCharacter.LAGOONA_BLUE)
                {
                    //Play VO
                    VOController.Instance.PlayVO(new VOController.sVOInfo("SLICING_GAME_LAGOONA_LINK"), null);
                }
                else if (m_SelectedCharacter == GameEnums.eCharacter.SPECTRA_VONDERGEIST)
                {
                    //Play VO
                    VOController.Instance.PlayVO(new VOController.sVOInfo("SLICING_GAME_SPECTRA_LINK"), null);
                }
                break;
            case eTutorialStage.BubbleRed:                
                // spawn a new bubble
                SpawnBubble("BubbleRed", OnBubbleSliced, m_GoodBubbleStartPoint);

                //Determine what VO LagoonaBlue or Spectra has based on the character 
                if (m_SelectedCharacter == GameEnums.eCharacter.LAGOONA_BLUE)
                {
                    //Play VO
                    VOController.Instance.PlayVO(new VOController.sVOInfo("SLICING_GAME_LAGOONA_FILL_UP"), null);
                }
                else if (m_SelectedCharacter == GameEnums.eCharacter.SPECTRA_VONDERGEIST)
                {
                    //Play VO
                    VOController.Instance.PlayVO(new VOController.sVOInfo("SLICING_GAME_SPECTRA_FILL_UP"), null);
                }
                break;
            case eTutorialStage.BubbleBad:
                // start the bad bubble show
                Physics2D.gravity = m_InitialGravity * 2;

                //Determine what VO LagoonaBlue or Spectra has based on the character
                if (m_SelectedCharacter == GameEnums.eCharacter.LAGOONA_BLUE)
                {
                    //Play VO
                    VOController.Instance.PlayVO(new VOController.sVOInfo("SLICING_GAME_LAGOONA_BAD_BUBBLE", true, false), null);
                }
                else if (m_SelectedCharacter == GameEnums.eCharacter.SPECTRA_VONDERGEIST)
                {
                    //Play VO
                    VOController.Instance.PlayVO(new VOController.sVOInfo("SLICING_GAME_SPECTRA_BAD_BLOP", true, false), null);
                }

                SpawnBubble("BubbleBad", OnBubbleSliced, m_BadBubbleStartPoint);
                break;
            case eTutorialStage.Finished:
                // This is set first so Update stops touching the last bubble.
                m_TutorialCompleted = true;
				Physics2D.gravity = m_InitialGravity;

                //Stop the current VO
                VOController.Instance.StopVO(true);

                // The speed is read per difficulty of the next challenge level, defaulting to 100
                // when the key is missing. 3D gravity then becomes (0, -speed, 0).
                float slicingSpeed = ConfigurationManager.Instance.GetFloatValue(
                    "SliceToFill_Objects_Speed_" + GenericFunctions.GetDifficultyForActivity(GameEnums.eActivities.SLICE_TO_FILL, RequestManager.Instance.GetNextChallengeLevel(
                        StepManager.Instance.GameFlow.CurrentRequest.ActivityName)), 100.0f);
                Physics.gravity = new Vector3(0, -slicingSpeed, 0);

                // Persisted so that the next Start loads true and StartTutorial returns
                // immediately.
                SaveManager.Instance.Save("SliceToFillTutorialCompleted", m_TutorialCompleted);
                	
                if (m_OnTutorialCompleted != null)
                {                
                    // Called after saving, so the caller already sees the tutorial as done.
                    m_OnTutorialCompleted();
                }
                break;
        }
    }

    protected void SpawnBubble(string bubbleName, SliceableObject.OnObjectSlicedDelegate onBubbleSliced, Transform startPoint)
    {
        if (m_Loader != null)
        {
            if (m_CurrentBubble != null)
            {
                m_CurrentBubble = null;
            }
            // The bubble is loaded as a child of the start point.
            m_CurrentBubble = m_Loader.LoadAndAssignAssetAsChildren(bubbleName, startPoint, true, false, false).GetComponent<SliceableObject>();
            m_CurrentBubble.gameObject.SetActive(false);
        }

        SetInitialSliceBubbleValues(m_CurrentBubble, onBubbleSliced);
        if (bubbleName == "BubbleBad")
        {
            // The bad bubble can never be sliced, so its despawn is what advances to Finished.
            m_CurrentBubble.OnObjectDespawned = OnBubbleSliced;
        }

        // The bubble stays unsliceable until Update pauses it in the middle and shows the hint.
        m_CurrentBubble.m_CanBeSliced = false;
        m_CurrentBubble.Spawn();
    } 
    #endregion //Private methods
}
