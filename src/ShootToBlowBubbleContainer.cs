/*
 * Moves a bubble container up and down on a cosine of time, and keeps a second, lagging collider
 * on the same wave at a phase offset. Initialize sets the speed and a random starting phase and
 * places the container at that phase. StartMoving lets Update animate it, and StopMoving freezes
 * it at the end height and disables the lagging collider. FindPositionAtTime gives the world point
 * of the lagging collider.
 */
using UnityEngine;

public class ShootToBlowBubbleContainer : RequestBubbleContainer
{
    private const float BUBBLE_AMPLITUDE = 250.0f;

    private const float BUBBLE_TIME_DELTA_MIN_1 = 2.268928f;

    private const float BUBBLE_TIME_DELTA_MAX_1 = 2.7052603f;

    private const float BUBBLE_TIME_DELTA_MIN_2 = 3.577925f;

    private const float BUBBLE_TIME_DELTA_MAX_2 = 4.0142574f;

    [SerializeField]
    private BoxCollider2D m_LaggingBoxCollider;

    [SerializeField]
    private Transform m_EndHeightAnchor;

    private float m_BubbleSpeed;

    private float m_BubbleTimeDelta;

    private bool m_CanMove;

    private float m_StartTime = 0.0f;

    private float m_LaggingBoxColliderTimeOffset;

    private const string ANIMATION_NAME = "MoveUpDown";

    public void Update()
    {
        if (!PauseManager.Instance.IsPaused && this.m_CanMove)
        {
            // The clock starts on the first unpaused frame after StartMoving, so the wave begins
            // at the phase chosen in Initialize.
            if(m_StartTime == 0)
            {
                this.m_StartTime = Time.time;
            }

            // Local y is cos(speed * elapsed + delta) * 250, so it swings between -250 and 250.
            this.transform.localPosition = new Vector3(this.transform.localPosition.x, Mathf.Cos((Time.time * this.m_BubbleSpeed) - (this.m_StartTime * this.m_BubbleSpeed) + (this.m_BubbleTimeDelta)) * BUBBLE_AMPLITUDE, this.transform.localPosition.z);
            // The collider offset is local, so the container's own y is subtracted. This places
            // the collider where the wave is when its phase is advanced by
            // m_LaggingBoxColliderTimeOffset.
            this.m_LaggingBoxCollider.offset = new Vector2(0, Mathf.Cos((Time.time * this.m_BubbleSpeed) - (this.m_StartTime * this.m_BubbleSpeed) + this.m_LaggingBoxColliderTimeOffset + this.m_BubbleTimeDelta) * BUBBLE_AMPLITUDE - this.transform.localPosition.y);
        }
    }

    public float LaggingBoxColliderTimeOffset
    {
        get
        {
            return this.m_LaggingBoxColliderTimeOffset;
        }
    }

    public void Initialize(float speed)
    {
        this.m_BubbleSpeed = speed;

        // Random.Range with ints excludes 2, so this is an even choice between the two phase
        // ranges.
        if(Random.Range(0, 2) % 2 == 0)
        {
            this.m_BubbleTimeDelta = Random.Range(BUBBLE_TIME_DELTA_MIN_1, BUBBLE_TIME_DELTA_MAX_1);
        }
        else
        {
            this.m_BubbleTimeDelta = Random.Range(BUBBLE_TIME_DELTA_MIN_2, BUBBLE_TIME_DELTA_MAX_2);
        }

        // Places the container at elapsed time zero, so there is no jump when movement starts.
        this.transform.localPosition = new Vector3(this.transform.localPosition.x, Mathf.Cos(this.m_BubbleTimeDelta) * BUBBLE_AMPLITUDE, this.transform.localPosition.z);
    }

    public void SetTimeOffset(float lagginBoxColliderTimeOffset)
    {
        this.m_LaggingBoxColliderTimeOffset = lagginBoxColliderTimeOffset;
    }

    public Vector3 FindPositionAtTime()
    {
        // Adds local x, local z and the phase-advanced y to the parent's world position, without
        // the parent's rotation or scale.
        return this.transform.parent.position + new Vector3(this.transform.localPosition.x, Mathf.Cos((Time.time * this.m_BubbleSpeed) - (this.m_StartTime * this.m_BubbleSpeed) + this.m_LaggingBoxColliderTimeOffset + this.m_BubbleTimeDelta) * BUBBLE_AMPLITUDE, this.transform.localPosition.z);
    }

    public void StartMoving()
    {
        this.m_CanMove = true;
    }

    public void StopMoving()
    {
        this.m_CanMove = false;
        // World y snaps to the end anchor while x and z stay.
        this.transform.position = new Vector3(this.transform.position.x, this.m_EndHeightAnchor.position.y, this.transform.position.z);
        this.m_LaggingBoxCollider.enabled = false;
    }
}
