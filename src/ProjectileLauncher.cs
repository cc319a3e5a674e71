/*
 * Turns an aim direction into a shot. Fire box-casts from the arm pivot and either sends the
 * projectile to a bubble container or sends it off target, then blocks firing and touch input
 * until the projectile reports it has arrived. Initialize must run first: it parents the idle VFX
 * and the projectile to the hand, wires the projectile and hint callbacks, and sets up the touch
 * controller and aim assist. A hint timer advances in Update only while the game is unpaused,
 * restarts with each Fire, and shows the aiming hint when it runs out. The flags m_CanFire,
 * m_IsGameOver and m_IsGamePaused gate every shot.
 */
using UnityEngine;

public class ProjectileLauncher : MonoBehaviour
{
    private const float BOX_CAST_SIZE = 20;

    private const float FIRST_HINT_TIME = 1.0f;

    private const float HINT_TIME_FTUX = 5.0f;

    private const float HINT_TIME = 15.0f;

    /// <summary>
    /// Compared with the count of finished hint passes. At 0, the check in OnHintDone and
    /// OnHintTimerDone passes from the first call, so only the first-play flag decides.
    /// </summary>
    private const float NUMBER_OF_HINT_FOLLOWS_BEFORE_INTERRUPT = 0.0f;

    private OnCharacterFired m_OnCharacterFired;

    /// <summary>
    /// Cleared by Fire and set again when the projectile lands or when StartGame runs, so a second
    /// shot waits for one of those.
    /// </summary>
    private bool m_CanFire = false;

    private bool m_IsGameOver = false;

    private bool m_IsGamePaused = false;

    private Transform m_RaycastStartAnchor;

    [Header("RequestBubbleController")]
    [SerializeField]
    private RequestBubbleController m_RequestBubbleController;

    /// <summary>
    /// Bubble hit by the current shot. It is set only when a container was found, and is inflated
    /// and then cleared in OnProjectileReachedTarget.
    /// </summary>
    private RequestBubble m_BubbleToInflate;

    [Header("Touch Controller")]
    [SerializeField]
    private ProjectileLauncherTouchController m_TouchController;

    [Header("VFX")]
    [SerializeField]
    private BudgeAnimatedSprite m_VFXIdle;

    [SerializeField]
    private Projectile m_Projectile;

    [Header("Hint")]
    [SerializeField]
    private HintController m_Hint;

    /// <summary>
    /// Counts down to OnHintTimerDone. StartHint assigns the callback, and Fire restarts the
    /// countdown with each shot.
    /// </summary>
    private Timer m_HintTimer = new Timer(0);

    private int m_HintPassCounter = 0;

    private bool m_IsFTUX = false;

    [Header("Aim Assist")]
    [SerializeField]
    private ShootToBlowAimAssistSpawner m_AimAssistSpawner;

    private Transform m_HandTransform;

    public OnCharacterFired OnCharacterFiredDelegate
    {
        get
        {
            return this.m_OnCharacterFired;
        }
        set
        {
            this.m_OnCharacterFired = value;
        }
    }

    public void Update()
    {
        if(!PauseManager.Instance.IsPaused && this.m_HintTimer != null)
        {
            this.m_HintTimer.Update();
        }
    }

    public void Initialize(Transform armPivotTransform, Transform headPivotTransform, Transform bodyPivotTransform, Transform handTransform, float characterScale)
    {
        // First play means the activity's played count is 0. The aim assist spawner reads the same
        // count to choose its prefab.
        this.m_IsFTUX = GenericFunctions.GetPlayedCountForActivity(GameEnums.eActivities.SHOOT_TO_BLOW) == 0;

        this.m_RaycastStartAnchor = armPivotTransform;
        this.m_HandTransform = handTransform;
        // The idle VFX follows the hand and sits 1 unit off it on local z. The projectile is then
        // placed at the same point, so each shot leaves from the hand.
        this.m_VFXIdle.transform.parent = this.m_HandTransform;
        this.m_VFXIdle.transform.localPosition = new Vector3(0, 0, -1);

        // Subscribed here and in the hint line below with +=, so calling Initialize again would
        // add second handlers.
        this.m_Projectile.OnTargetReachedDelegate += new Projectile.OnTargetReached(OnProjectileReachedTarget);
        this.m_Projectile.transform.parent = this.m_VFXIdle.transform.parent;
        this.m_Projectile.transform.position = this.m_VFXIdle.transform.position;

        //Turn On idle vfx

        this.m_VFXIdle.gameObject.SetActive(true);
        this.m_VFXIdle.Play(0, false);

        // OnHintDone counts finished hint passes and, on a first play, unlocks firing.
        this.m_Hint.OnHintDoneDelegate += new HintController.OnHintDone(OnHintDone);


        ProjectileLauncherTouchController.eTouchControllerState startState;

        float hintTime = 0.0f;

        if(this.m_IsFTUX && hintTime > 0)
        {
            startState = ProjectileLauncherTouchController.eTouchControllerState.HINT_FOLLOW_LOCKED;
        }
        else
        {
            startState = ProjectileLauncherTouchController.eTouchControllerState.HINT_FOLLOW_NOT_LOCKED;
        }

        this.m_TouchController.Initialize(armPivotTransform, handTransform, headPivotTransform, bodyPivotTransform, startState);
        this.m_AimAssistSpawner.Initialize(armPivotTransform);

        // On a first play the aim assist stays hidden here, and OnHintDone turns it on later.
        if(!m_IsFTUX)
        {
            this.m_AimAssistSpawner.ToggleOn();
        }
    }

    ///////TAP CONTROLLER FUNCTIONS////////

    public void StartGame()
    {
        this.m_CanFire = true;
    }

    /// <summary>
    /// The parameter isFTUX, unlike the field m_IsFTUX, skips the timer: the hint shows at once and
    /// the touch controller follows it unlocked, so a touch anywhere takes over. Otherwise the hint
    /// waits FIRST_HINT_TIME (1 s) on a first play, or HINT_TIME (15 s).
    /// </summary>
    public void StartHint(bool isFTUX = false)
    {
        // Assigned rather than added, so repeated calls keep a single callback.
        this.m_HintTimer.m_OnDone = new Timer.OnDone(OnHintTimerDone);
        if(isFTUX)
        {
            this.OnHintTimerDone();

            this.m_TouchController.FollowHint(false);
        }
        else
        {
            this.m_HintTimer.Start(m_IsFTUX ? FIRST_HINT_TIME : HINT_TIME);
        }
    }

    public void StopHint()
    {
        this.m_HintTimer.Stop();
        if (this.m_Hint != null)
        {
            this.m_Hint.StopHint();
        }
    }

    public void Fire(Vector3 direction)
    {
        // The timer restarts before the checks, so even a rejected Fire delays the next hint: 5 s
        // on a first play, 15 s otherwise.
        this.m_HintTimer.Start(this.m_IsFTUX ? HINT_TIME_FTUX : HINT_TIME);
        if(this.m_CanFire && !this.m_IsGameOver && !this.m_IsGamePaused && this.m_RaycastStartAnchor != null)
        {
            if(this.m_OnCharacterFired != null)
            {
                this.m_OnCharacterFired();
            }

            // The aim assist is taken off the arm for the shot, and Attach puts it back in
            // OnProjectileReachedTarget.
            this.m_AimAssistSpawner.Detach();

            this.m_VFXIdle.gameObject.SetActive(false);


            // A 20 by 20 box is swept from the arm pivot along the x and y of direction with no
            // distance limit, returning the first collider it touches.
            RaycastHit2D raycastHit = Physics2D.BoxCast(new Vector2(this.m_RaycastStartAnchor.position.x, this.m_RaycastStartAnchor.position.y),
                new Vector2(BOX_CAST_SIZE, BOX_CAST_SIZE), 0.0f, new Vector2(direction.x, direction.y));

            // Only draws a 1500-unit debug line; the hit result does not depend on it.
            GizmoManager.Instance.DrawGizmoLine(this.m_RaycastStartAnchor.position, direction * 1500 + this.m_RaycastStartAnchor.position, Color.red, true, 1.0f);

            if (raycastHit.collider != null)
            {
                GizmoManager.Instance.DrawGizmoDot(raycastHit.collider.transform.position, Color.green, BOX_CAST_SIZE, true, 1.0f);

                // If the hit object has no RequestBubble or its parent has no container, the shot
                // flies off target as a miss, so its landing gives firing and input back.
                RequestBubble requestBubble = raycastHit.collider.GetComponentInChildren<RequestBubble>();

                if(requestBubble != null)
                {
                    // The bullseye voice line plays when the chains left are odd and more than 1.
                    // For example, 3 or 5 play it, while 1, 2 or 4 do not.
                    if(requestBubble.NumberOfChainsLeft % 2 == 1 && requestBubble.NumberOfChainsLeft != 1)
                    {
                        VOController.Instance.PlayRandomVO(VOConstants.SHOOT_TO_BLOW_FRANKIE_ABBEY_BULLSEYE_ALL, false);
                    }

                    // The bubble's parent must carry a ShootToBlowBubbleContainer for the
                    // projectile to be sent to it.
                    ShootToBlowBubbleContainer container = requestBubble.transform.parent.GetComponent<ShootToBlowBubbleContainer>();

                    if(container != null)
                    {
                        this.m_BubbleToInflate = requestBubble;
                        this.m_Projectile.FireToTarget(container);
                    }
                    else
                    {
                        this.m_Projectile.FireOffTarget(direction);
                    }
                }
                else
                {
                    this.m_Projectile.FireOffTarget(direction);
                }
            }
            else
            {
                this.m_Projectile.FireOffTarget(direction);
                // The miss voice line plays only when the cast hit nothing, not when it hit
                // something without a bubble.
                VOController.Instance.PlayRandomVO(VOConstants.SHOOT_TO_BLOW_FRANKIE_ABBEY_MISS_ALL, false);
            }

            // Firing and touch input stay off until OnProjectileReachedTarget gives them back, and
            // stay off if the game ends first.
            this.m_CanFire = false;
            this.m_TouchController.Pause();
        }
    }

    ////////PAUSE/RESUME/////////
    public void ResumeGame()
    {
        // After TurnOffGame nothing resumes, so game over is final. Resuming puts the touch
        // controller in USER_INPUT even if it was following a hint before the pause.
        if(!this.m_IsGameOver)
        {
            this.m_IsGamePaused = false;
            this.m_TouchController.Resume();
            this.m_HintTimer.Resume();
        }
    }

    public void PauseGame()
    {
        this.m_IsGamePaused = true;
        this.m_TouchController.Pause();
        this.m_HintTimer.Pause();
    }

    public void TurnOffGame()
    {
        this.m_IsGameOver = true;
        this.m_TouchController.StopGame();
        this.m_HintTimer.Stop();
        this.StopHint();
        // The idle VFX is taken off the hand and parented back to the launcher before it is
        // hidden.
        this.m_VFXIdle.transform.parent = this.transform;
        this.m_VFXIdle.gameObject.SetActive(false);
        this.m_Projectile.TurnOffProjectile();

        this.m_AimAssistSpawner.ToggleOff();
    }

    ///////PRIVATE FUNCTIONS/////////

    private void OnProjectileReachedTarget()
    {
        // Null after a miss, so nothing is inflated.
        if(this.m_BubbleToInflate != null)
        {
            this.m_RequestBubbleController.InflateBubble(this.m_BubbleToInflate);
        }

        // The projectile returns to the hand at the idle VFX position, ready for the next Fire.
        this.m_Projectile.transform.parent = this.m_VFXIdle.transform.parent;
        this.m_Projectile.transform.position = this.m_VFXIdle.transform.position;
        this.m_Projectile.TurnOffProjectile();
        
        // If the game ended during the flight, the idle VFX, firing, input and aim assist stay
        // off.
        if(!m_IsGameOver)
        {
            this.m_VFXIdle.gameObject.SetActive(true);
            this.m_CanFire = true;
            this.m_TouchController.Resume();

            this.m_AimAssistSpawner.Attach();
        }
        
        // Cleared so that a later miss cannot inflate this bubble again.
        this.m_BubbleToInflate = null;
    }

    private void OnHintDone()
    {
        this.m_HintPassCounter++;

        // Unsubscribing makes this first-play unlock run once. It turns on the aim assist, allows
        // firing and lets the touch controller follow the hint unlocked.
        if(this.m_IsFTUX && m_HintPassCounter >= NUMBER_OF_HINT_FOLLOWS_BEFORE_INTERRUPT)
        {
            this.m_Hint.OnHintDoneDelegate -= new HintController.OnHintDone(OnHintDone);
            this.m_AimAssistSpawner.ToggleOn();
            this.StartGame();

            this.m_TouchController.FollowHint(false);
        }
    }

    private void OnHintTimerDone()
    {
        // On a first play the touch controller is set to follow the hint object. The aiming hint
        // then starts from the arm pivot either way.
        if(this.m_IsFTUX && m_HintPassCounter >= NUMBER_OF_HINT_FOLLOWS_BEFORE_INTERRUPT)
        {
            this.m_TouchController.FollowHint(false);
        }

        this.m_Hint.StartAimingHint(m_RaycastStartAnchor);
    }

    /// <summary>
    /// Raised at the start of each accepted shot, before the cast.
    /// </summary>
    public delegate void OnCharacterFired();
}
