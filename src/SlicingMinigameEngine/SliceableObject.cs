using System.Collections.Generic;
using UnityEngine;

namespace SlicingMinigameEngine
{
    /// <summary>
    /// An object thrown across the screen to be sliced. Spawn launches it from SpawnPosition on a
    /// curve, under the 2D gravity, that peaks at one of its PeekDestinations picked at random. An
    /// active slicing trail crossing its collider slices it; falling past the DespawnMargins
    /// around the camera's view despawns it.
    /// </summary>
    public class SliceableObject : MonoBehaviour
    {
        #region Delegates
        public delegate void OnObjectSlicedDelegate(SliceableObject sliceableObject);
        #endregion

        #region Constants
        /// <summary>
        /// Sent to the explosion effect when the object is sliced; its receiver resumes the object
        /// once the effect is done.
        /// </summary>
        private const string EXPLOSION_DONE_RECEIVER = "SendParticlesToTarget";
        #endregion

        #region Editor Fields
        [Header("Type")]
        [SerializeField]
        protected string m_ObjectType = string.Empty;

        [Header("Trajectory")]
        [SerializeField]
        protected List<Transform> m_PeekDestinations = new List<Transform>();
        /// <summary>
        /// How far past the camera's view, sideways or below, the object may go before it
        /// despawns.
        /// </summary>
        [SerializeField]
        protected Vector2 m_DespawnMargins = new Vector2(100f, 100f);

        [Header("FX")]
        [SerializeField]
        protected ParticleSystem m_ExplosionFX;
        public AudioClip m_SlicingSFX;

        /// <summary>
        /// Cleared to keep the object from being sliced (a trail crossing it does nothing).
        /// </summary>
        public bool m_CanBeSliced = true;
        #endregion

        #region Private Fields
        protected Vector3 m_SpawnPosition;
        protected Vector2 m_Velocity;
        protected bool m_IsSpawned;
        protected bool m_IsPaused;
        protected bool m_IsSliced;
        protected Collider2D m_Collider;
        #endregion

        #region Properties
        public string ObjectType { get { return m_ObjectType; } }

        /// <summary>
        /// The points the object's curve can peak at; one is picked at random on each spawn.
        /// </summary>
        public List<Transform> PeekDestinations { get { return m_PeekDestinations; } }

        public Vector3 SpawnPosition
        {
            get { return m_SpawnPosition; }
            set { m_SpawnPosition = value; }
        }

        public Vector2 DespawnMargins
        {
            get { return m_DespawnMargins; }
            set { m_DespawnMargins = value; }
        }

        public ParticleSystem ExplosionFX
        {
            get { return m_ExplosionFX; }
            set { m_ExplosionFX = value; }
        }

        /// <summary>
        /// Told when a trail slices the object.
        /// </summary>
        public OnObjectSlicedDelegate OnObjectSliced { get; set; }

        /// <summary>
        /// Told when the object leaves the play area or is despawned, without being sliced.
        /// </summary>
        public OnObjectSlicedDelegate OnObjectDespawned { get; set; }

        /// <summary>
        /// True from Spawn until the object is sliced or despawned.
        /// </summary>
        public bool IsSpawned { get { return m_IsSpawned; } }
        #endregion

        #region MonoBehaviour
        protected virtual void Awake()
        {
            m_Collider = GetComponent<Collider2D>();
            m_SpawnPosition = transform.position;
        }

        protected virtual void Update()
        {
            if (!m_IsSpawned || (!PauseManager.IsInstanceNull && PauseManager.Instance.IsPaused))
            {
                return;
            }

            // A paused object can still be sliced: the tutorial holds bubbles still for the
            // player to slice.
            if (m_CanBeSliced && IsCrossedBySlicingTrail())
            {
                Slice();
                return;
            }

            if (m_IsPaused)
            {
                return;
            }

            float deltaTime = Time.deltaTime;
            m_Velocity += Physics2D.gravity * deltaTime;
            transform.position += new Vector3(m_Velocity.x, m_Velocity.y, 0f) * deltaTime;

            if (IsPastDespawnMargins())
            {
                Despawn();
            }
        }
        #endregion

        #region Public functions
        /// <summary>
        /// Shows the object at SpawnPosition and launches it toward a peek destination.
        /// </summary>
        public void Spawn()
        {
            CancelInvoke("Deactivate");
            m_IsSliced = false;
            m_IsPaused = false;
            m_IsSpawned = true;
            transform.position = m_SpawnPosition;
            SetVisible(true);
            gameObject.SetActive(true);
            m_Velocity = GetLaunchVelocity();
        }

        /// <summary>
        /// Freezes the object where it is.
        /// </summary>
        public void Pause()
        {
            m_IsPaused = true;
        }

        /// <summary>
        /// Lets the object move on; a sliced object waiting for its explosion effect is put away.
        /// </summary>
        public void Resume()
        {
            m_IsPaused = false;

            if (m_IsSliced)
            {
                Deactivate();
            }
        }

        /// <summary>
        /// Takes the object out of play with its burst effect, as when it is sliced, but reports
        /// it as despawned.
        /// </summary>
        public void DespawnWithSliceAnim()
        {
            if (!m_IsSpawned)
            {
                return;
            }

            m_IsSpawned = false;
            SetVisible(false);

            if (m_ExplosionFX != null)
            {
                m_ExplosionFX.Play();
                Invoke("Deactivate", m_ExplosionFX.duration);
            }
            else
            {
                Deactivate();
            }

            if (OnObjectDespawned != null)
            {
                OnObjectDespawned(this);
            }
        }
        #endregion

        #region Private functions
        protected virtual void Slice()
        {
            m_IsSpawned = false;
            m_IsSliced = true;
            SetVisible(false);

            if (m_SlicingSFX != null && !AudioManager.IsInstanceNull)
            {
                AudioManager.Instance.PlaySFX(m_SlicingSFX);
            }

            if (OnObjectSliced != null)
            {
                OnObjectSliced(this);
            }

            if (m_ExplosionFX != null)
            {
                // The object waits, hidden, for its effect: the effect's receiver resumes it.
                m_IsPaused = true;
                m_ExplosionFX.Play();
                m_ExplosionFX.gameObject.SendMessage(EXPLOSION_DONE_RECEIVER, this, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                Deactivate();
            }
        }

        protected void Despawn()
        {
            m_IsSpawned = false;
            Deactivate();

            if (OnObjectDespawned != null)
            {
                OnObjectDespawned(this);
            }
        }

        protected void Deactivate()
        {
            m_IsSliced = false;
            m_IsPaused = false;
            gameObject.SetActive(false);
        }

        /// <summary>
        /// The speed that makes the curve peak on a random peek destination: upward speed from the
        /// height to climb, sideways speed from the time it takes. A destination below the spawn
        /// position is reached falling from rest; none at all leaves the object to fall.
        /// </summary>
        protected Vector2 GetLaunchVelocity()
        {
            float gravity = -Physics2D.gravity.y;
            if (m_PeekDestinations.Count == 0 || gravity <= 0f)
            {
                return Vector2.zero;
            }

            Vector3 peek = m_PeekDestinations[Random.Range(0, m_PeekDestinations.Count)].position;
            float height = peek.y - m_SpawnPosition.y;
            float time = Mathf.Sqrt(2f * Mathf.Abs(height) / gravity);
            float upwardSpeed = height > 0f ? gravity * time : 0f;
            float sidewaysSpeed = time > 0f ? (peek.x - m_SpawnPosition.x) / time : 0f;
            return new Vector2(sidewaysSpeed, upwardSpeed);
        }

        protected bool IsPastDespawnMargins()
        {
            Camera camera = CameraManager.Instance.MainCamera;
            if (camera == null)
            {
                return false;
            }

            Vector3 bottomLeft = camera.ViewportToWorldPoint(new Vector3(0f, 0f, 0f));
            Vector3 topRight = camera.ViewportToWorldPoint(new Vector3(1f, 1f, 0f));
            Vector3 position = transform.position;

            // Only a falling object leaves through the bottom: one thrown from below the view is
            // on its way up.
            return position.x < bottomLeft.x - m_DespawnMargins.x ||
                   position.x > topRight.x + m_DespawnMargins.x ||
                   (m_Velocity.y < 0f && position.y < bottomLeft.y - m_DespawnMargins.y);
        }

        /// <summary>
        /// True when an enabled slicing trail with its collider on (button held) overlaps this
        /// object's collider in the screen plane.
        /// </summary>
        protected bool IsCrossedBySlicingTrail()
        {
            if (m_Collider == null || !m_Collider.enabled)
            {
                return false;
            }

            Bounds bounds = m_Collider.bounds;
            foreach (TrailObject trail in FindObjectsOfType<TrailObject>())
            {
                if (!trail.Enabled)
                {
                    continue;
                }

                Collider2D trailCollider = trail.GetComponent<Collider2D>();
                if (trailCollider == null || !trailCollider.enabled)
                {
                    continue;
                }

                Bounds trailBounds = trailCollider.bounds;
                if (trailBounds.min.x <= bounds.max.x && trailBounds.max.x >= bounds.min.x &&
                    trailBounds.min.y <= bounds.max.y && trailBounds.max.y >= bounds.min.y)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Shows or hides the object's own renderers and collider, leaving its explosion effect
        /// alone.
        /// </summary>
        protected void SetVisible(bool visible)
        {
            foreach (Renderer renderer in GetComponentsInChildren<Renderer>(true))
            {
                if (!IsUnderExplosionFX(renderer.transform))
                {
                    renderer.enabled = visible;
                }
            }

            if (m_Collider != null)
            {
                m_Collider.enabled = visible;
            }
        }

        private bool IsUnderExplosionFX(Transform child)
        {
            for (Transform t = child; m_ExplosionFX != null && t != null; t = t.parent)
            {
                if (t == m_ExplosionFX.transform)
                {
                    return true;
                }
            }

            return false;
        }
        #endregion
    }
}
