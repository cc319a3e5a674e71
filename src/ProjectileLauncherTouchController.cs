/*
 * Rotates a character's arm, head and body toward a touch point or toward a moving hint object,
 * and fires the launcher when a touch ends inside the collider. A state field decides what drives
 * the pivots. In the two hint-follow states, Update tracks m_HintToFollow every frame; USER_INPUT
 * takes touch positions; PAUSED and GAME_OVER stop hint tracking. The arm turns straight to the
 * aim and is clamped, while head and body ease part of the way toward the arm's angle on each
 * call, within narrower limits. The launcher drives the state through Initialize, Pause, Resume,
 * FollowHint and StopGame, and this class calls back through StopHint and Fire.
 */
using UnityEngine;

public class ProjectileLauncherTouchController : MonoBehaviour, ITouchable
{
    public enum eTouchControllerState
    {
        USER_INPUT,
        HINT_FOLLOW_NOT_LOCKED,
        HINT_FOLLOW_LOCKED,
        PAUSED,
        GAME_OVER
    }

    [SerializeField]
    [Header("Projectile Launcher")]
    private ProjectileLauncher m_ProjectileLauncher;

    /// <summary>
    /// Limits use Unity's 0 to 360 euler range, so a minimum of 330 means -30. The arm stays within
    /// -30 to 60 degrees, the head within -15 to 30, and the body within -5 to 5.
    /// </summary>
    private const float ARM_PIVOT_MAX_ANGLE = 60.0f;

    private const float ARM_PIVOT_MIN_ANGLE = 330.0f;

    private const float HEAD_PIVOT_MAX_ANGLE = 30.0f;

    private const float HEAD_PIVOT_MIN_ANGLE = 345.0f;

    private const float BODY_PIVOT_MAX_ANGLE = 5.0f;

    private const float BODY_PIVOT_MIN_ANGLE = 355.0f;

    [Header("Touch Controller")] 
    private Transform m_ArmControlPivot;

    private Transform m_HandPivot;

    private Transform m_HeadControlPivot;

    private Transform m_BodyControlPivot;

    [SerializeField]
    private BoxCollider m_Collider;

    [SerializeField]
    private GameObject m_HintToFollow;

    private Vector3 m_CurrentDirection;

    private TouchableComponent m_TouchableComponent;

    /// <summary>
    /// Starts as GAME_OVER so nothing rotates before Initialize sets the start state.
    /// </summary>
    private eTouchControllerState m_State = eTouchControllerState.GAME_OVER;

    private Vector3 m_HeadStartRotation;

    private Vector3 m_BodyStartRotation;

    private Vector3 m_ArmStartRotation;

    /// <summary>
    /// Degrees of arm movement to gather before the moving sound plays again; m_SFXAngleCounter
    /// holds the running total.
    /// </summary>
    private const float ANGLE_CHANGE_FOR_SFX = 3.0f;

    private float m_SFXAngleCounter;

    [SerializeField]
    [Header("SFX")]
    private AudioClip m_ArmMovingSFX;

    private void Start()
    {
        this.RegisterTouchComponent();
    }

    private void Update()
    {
        // Both hint states track the hint object. They differ in touch handling:
        // HINT_FOLLOW_NOT_LOCKED lets a touch anywhere take over, while HINT_FOLLOW_LOCKED rejects
        // touch begin and release.
        if(this.m_State == eTouchControllerState.HINT_FOLLOW_LOCKED || this.m_State == eTouchControllerState.HINT_FOLLOW_NOT_LOCKED)
        {
            this.SetProjectileLauncherAngle(this.m_HintToFollow.transform.position);
        }
    }

    private void OnDestroy()
    {
        this.UnregisterTouchComponent();
    }

    //////PUBLIC FUNCTIONS//////

    public void Initialize(Transform armPivot, Transform handPivot, Transform headPivot, Transform bodyPivot, eTouchControllerState startState)
    {
        // Start rotations are saved so StopGame can restore the pose. A null pivot leaves the
        // previous reference and rotation in place.
        this.m_State = startState;

        if(armPivot != null)
        {
            this.m_ArmControlPivot = armPivot;
            this.m_ArmStartRotation = armPivot.eulerAngles;
        }

        if(handPivot != null)
        {
            this.m_HandPivot = handPivot;
        }

        if(headPivot != null)
        {
            this.m_HeadControlPivot = headPivot;
            this.m_HeadStartRotation = headPivot.eulerAngles;
        }

        if (bodyPivot != null)
        {
            this.m_BodyControlPivot = bodyPivot;
            this.m_BodyStartRotation = bodyPivot.eulerAngles;
        }
    }

    public void Pause()
    {
        this.m_State = eTouchControllerState.PAUSED;
    }

    public void Resume()
    {
        this.m_State = eTouchControllerState.USER_INPUT;
    }

    public void FollowHint(bool lockFollow)
    {
        if(lockFollow)
        {
            this.m_State = eTouchControllerState.HINT_FOLLOW_LOCKED;
        }
        else
        {
            this.m_State = eTouchControllerState.HINT_FOLLOW_NOT_LOCKED;
        }
    }

    public void StopGame()
    {
        this.m_State = eTouchControllerState.GAME_OVER;

        // Restores the rotations captured in Initialize.
        if(this.m_ArmControlPivot != null)
        {
            this.m_ArmControlPivot.eulerAngles = m_ArmStartRotation;
        }

        if(this.m_HeadControlPivot != null)
        {
            this.m_HeadControlPivot.eulerAngles = m_HeadStartRotation;
        }

        if(this.m_BodyControlPivot != null)
        {
            this.m_BodyControlPivot.eulerAngles = m_BodyStartRotation;
        }
    }

    //////PRIVATE FUNCTIONS//////

    private void SetProjectileLauncherAngle(Vector3 touchPosition)
    {
        // Any state except GAME_OVER lets the pivots turn, so touch moves inside the collider
        // still rotate while PAUSED. The arm is set first because head and body aim at its new
        // angle.
        if(this.m_State != eTouchControllerState.GAME_OVER && this.m_ArmControlPivot != null)
        {
            // Normalized direction from the arm pivot to the target point; SetArmPivot reads it.
            this.m_CurrentDirection = (touchPosition - this.m_ArmControlPivot.position).normalized;
            SetArmPivot();
            // The head closes 1/15 and the body 1/20 of its gap to the arm on each call.
            SetPivot(this.m_HeadControlPivot, HEAD_PIVOT_MIN_ANGLE, HEAD_PIVOT_MAX_ANGLE, 15);
            SetPivot(this.m_BodyControlPivot, BODY_PIVOT_MIN_ANGLE, BODY_PIVOT_MAX_ANGLE, 20);
        }
    }

    private void RegisterTouchComponent()
    {
        // Registers with the touch system at Medium priority and sets the swallow, multi-touch and
        // cancel-previous flags. OnDestroy unregisters it.
        this.m_TouchableComponent = new TouchableComponent(this, true);
        this.m_TouchableComponent.RegisterTouchComponent(TouchHandler.Priority.Medium);
        this.m_TouchableComponent.getTouchHandler().m_swallowsTouches = true;
        this.m_TouchableComponent.getTouchHandler().m_HandleMultipleTouch = true;
        this.m_TouchableComponent.getTouchHandler().m_CancelPreviousTouches = true;
    }

    private void SetArmPivot()
    {
        if(this.m_ArmControlPivot != null)
        {
            // Angle before the turn, in the range -180 to 180, used to measure how far this call
            // moved the arm.
            float angleBeforeRotation = GetRelativeAngle(this.m_ArmControlPivot.eulerAngles.z);

            // Points the pivot's local x axis along the aim direction.
            this.m_ArmControlPivot.right = this.m_CurrentDirection;

            // Clamp: z from 60 up to 180 snaps to 60, and z above 180 up to 330 snaps to 330. For
            // example, an aim at 100 becomes 60 and an aim at 250 becomes 330.
            if (this.m_ArmControlPivot.eulerAngles.z >= ARM_PIVOT_MAX_ANGLE && this.m_ArmControlPivot.eulerAngles.z <= 180)
            {
                this.m_ArmControlPivot.eulerAngles = new Vector3(this.m_ArmControlPivot.eulerAngles.x, this.m_ArmControlPivot.eulerAngles.y, ARM_PIVOT_MAX_ANGLE);
            }

            if (this.m_ArmControlPivot.eulerAngles.z <= ARM_PIVOT_MIN_ANGLE && this.m_ArmControlPivot.eulerAngles.z > 180)
            {
                this.m_ArmControlPivot.eulerAngles = new Vector3(this.m_ArmControlPivot.eulerAngles.x, this.m_ArmControlPivot.eulerAngles.y, ARM_PIVOT_MIN_ANGLE);
            }

            float angleAfterRotation = GetRelativeAngle(this.m_ArmControlPivot.eulerAngles.z);

            // Movement adds up across calls. Turns of 2 and then 2 degrees reach 4, pass the
            // 3-degree threshold, play the sound and reset the total to 0.
            this.m_SFXAngleCounter += GetAngleBetween(angleBeforeRotation, angleAfterRotation);

            if(m_SFXAngleCounter > ANGLE_CHANGE_FOR_SFX)
            {
               AudioManager.Instance.PlaySFX(this.m_ArmMovingSFX);
                this.m_SFXAngleCounter = 0;
            }
        }

        // Keeps only the local z rotation, so assigning right cannot leave the arm tilted around x
        // or y.
        this.m_ArmControlPivot.localEulerAngles = new Vector3(0.0f, 0.0f, this.m_ArmControlPivot.localEulerAngles.z);
    }

    private void UnregisterTouchComponent()
    {
        if(this.m_TouchableComponent != null)
        {
            this.m_TouchableComponent.UnregisterTouchComponent();
            this.m_TouchableComponent = null;
        }
    }

    private void SetPivot(Transform transformToAffect, float minAngle, float maxAngle, float numberOfFramesToReachTarget)
    {
        if(transformToAffect != null)
        {
            // Signed gap between the arm and this pivot. For example, arm at 40 and head at 10
            // gives 30; with 15 frames the head turns 2 degrees now, and the rest closes over
            // later frames.
            float angle = GetRelativeAngle(this.m_ArmControlPivot.eulerAngles.z) - GetRelativeAngle(transformToAffect.eulerAngles.z);
            transformToAffect.eulerAngles += new Vector3(0.0f, 0.0f, angle / numberOfFramesToReachTarget);

            // Same clamp as the arm, using the limits passed in.
            if (transformToAffect.eulerAngles.z >= maxAngle && transformToAffect.eulerAngles.z <= 180)
            {
                transformToAffect.eulerAngles = new Vector3(transformToAffect.eulerAngles.x, transformToAffect.eulerAngles.y, maxAngle);
            }

            if (transformToAffect.eulerAngles.z <= minAngle && transformToAffect.eulerAngles.z > 180)
            {
                transformToAffect.eulerAngles = new Vector3(transformToAffect.eulerAngles.x, transformToAffect.eulerAngles.y, minAngle);
            }
        }
    }

    //Get Angle Between two angles doesn't work with negative values
    //This will get the angle with respect to zero
    private float GetRelativeAngle(float angle)
    {
        // Maps angles above 180 up to 360 onto -180 to 0, so 330 becomes -30; 180 itself stays
        // 180.
        if(angle > 180)
        {
            return angle - 360;
        }

        return angle;
    }

    /// <summary>
    /// Every branch yields the absolute difference of the two signed angles; for example, 10 and
    /// -20 give 30.
    /// </summary>
    private float GetAngleBetween(float angleA, float angleB)
    {
        float angle = 0.0f;

        if(angleA >= 0 && angleB >= 0)
        {
            angle = Mathf.Abs(angleA - angleB);
        }
        else if(angleA >= 0 && angleB < 0)
        {
            angle = angleA + -angleB;
        }
        else if(angleA < 0 && angleB >= 0)
        {
            angle = angleB + -angleA;
        }
		else
        {
            angle = Mathf.Abs((-angleA) - (-angleB));
        }

		// Differences under 0.1 degree count as none, so small jitter does not add toward the
		// movement sound.
		if (angle < 0.1f)
		{
			angle = 0.0f;
		}
		       
		return angle;
    }

    //////ITOUCHABLE FUNCTIONS//////

    public bool OnTouchBegan(TouchEvent evt)
    {
        // The touch point is moved to the collider's depth, so the bounds test depends only on x
        // and y.
        Vector3 position = Camera.main.ScreenToWorldPoint(evt.position);
        position.z = this.m_Collider.bounds.center.z;

        // A touch is taken only inside the collider while in USER_INPUT, or anywhere while
        // following an unlocked hint. Taking it switches to USER_INPUT and stops the launcher's
        // hint timer and hint; returning true claims the touch.
        if (this.m_Collider != null && ((this.m_Collider.bounds.Contains(position) && this.m_State == eTouchControllerState.USER_INPUT) || this.m_State == eTouchControllerState.HINT_FOLLOW_NOT_LOCKED))
        {
            this.m_State = eTouchControllerState.USER_INPUT;

            //Stop hint
            this.m_ProjectileLauncher.StopHint();

            this.SetProjectileLauncherAngle(position);
            return true;
        }

        return false;
    }

    public void OnTouchMoved(TouchEvent evt)
    {
        Vector3 position = Camera.main.ScreenToWorldPoint(evt.position);
        position.z = this.m_Collider.bounds.center.z;

        // Moves outside the collider are ignored, leaving the last aim in place.
        if (this.m_Collider != null)
        {
            if (this.m_Collider.bounds.Contains(position))
            {
                this.SetProjectileLauncherAngle(position);
            }
        }    
    }

    public void OnTouchEnded(TouchEvent evt)
    {
        Vector3 position = Camera.main.ScreenToWorldPoint(evt.position);
        position.z = this.m_Collider.bounds.center.z;

        // Fires only on a release inside the collider, in a state that accepts input, when the
        // touch was not cancelled.
        if (this.m_State == eTouchControllerState.HINT_FOLLOW_NOT_LOCKED || this.m_State == eTouchControllerState.USER_INPUT)
        {
            if (this.m_HandPivot != null && this.m_ArmControlPivot != null && this.m_Collider != null)
            {
                if (this.m_Collider.bounds.Contains(position) && this.m_TouchableComponent.m_TouchComponentState != TouchableComponent.TouchableComponentState.TouchCancel)
                {
                    // The direction runs from the arm pivot to the hand, which is where the arm
                    // now points, not toward the release point.
                    this.m_ProjectileLauncher.Fire((this.m_HandPivot.position - this.m_ArmControlPivot.position).normalized);
                }
            }
        }
    }
}
