/*
 * Drives spawning for a slicing minigame from two object pools, positive and negative, each
 * spawned on its own repeating timer at its own rate. Initialize fills both pools from the
 * generators and builds lists of free pool indexes. Each spawn takes a random free index out, and
 * slicing or despawning that object puts its index back. SetSequence queues a spawn-phase timer
 * and a pause-phase timer: spawning runs during the first, stops when it ends, and
 * OnSequenceCompleted fires when the second ends. Initialize must run before SetSequence, and
 * Update ticks every timer unless the game or this controller is paused.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SlicingMinigameEngine
{
    public class SliceableObjectMinigameController : MonoBehaviour
    {
        #region Protected variables
        /// <summary>
        /// Indexes into m_PositiveSliceableObjects of objects free to spawn; an index leaves the
        /// list on spawn and returns on slice or despawn.
        /// </summary>
        protected List<int> m_PositiveAvailableIndexes;
        protected List<int> m_NegativeAvailableIndexes;
        /// <summary>
        /// Sequence given to SetSequence; it is passed back unchanged through OnSequenceCompleted.
        /// </summary>
        protected Sequence m_CurrentSequence;
        /// <summary>
        /// Timer of the phase now running, taken from m_SequenceTimers; Update ticks it only when
        /// set.
        /// </summary>
        protected Timer m_CurrentSequenceTimer;
        protected bool m_Spawned = false;
        /// <summary>
        /// Controller-level pause set by PauseGame, checked alongside the global PauseManager.
        /// </summary>
        protected bool m_IsPaused;
        /// <summary>
        /// True after StopAndDespawn empties the index lists, so the next SetSequence rebuilds
        /// them.
        /// </summary>
        protected bool m_AvailableIndexesCleared;
        #endregion

        #region Editor Fields
        [Header("Object Generator")]
        [SerializeField] protected List<SliceableObjectGenerator> m_SliceableObjectGenerators = new List<SliceableObjectGenerator>();
        /// <summary>
        /// The spawn timer interval is the reciprocal of this rate, so 0.5 gives an interval of 2;
        /// a rate of 0 gives an infinite float interval.
        /// </summary>
        [SerializeField, Tooltip("Nb. SliceableObject / sec")]
        protected float m_BasePositiveObjectsSpawnRate = .5f;
        [SerializeField] protected float m_BaseNegativeObjectsSpawnRate = .5f;
        #endregion
        #region Private variables
        protected List<SliceableObject> m_PositiveSliceableObjects = new List<SliceableObject>();
        protected List<SliceableObject> m_NegativeSliceableObjects = new List<SliceableObject>();

        protected Timer m_PositiveObjectsSpawnTimer = new Timer(0);
        protected Timer m_NegativeObjectsSpawnTimer = new Timer(0);
        /// <summary>
        /// Holds the spawn-phase and pause-phase timers of the current sequence, in that order.
        /// </summary>
        protected FixedSizedQueue<Timer> m_SequenceTimers = new FixedSizedQueue<Timer>(2);

        #endregion

        #region Properties
        public delegate void OnObjectSlicedDelegate(SliceableObject sliceableObject);
        public OnObjectSlicedDelegate m_OnObjectSliced { get; set; }

        public delegate void OnObjectDespawneddDelegate(SliceableObject sliceableObject);
        public OnObjectDespawneddDelegate m_OnObjectDespawned { get; set; }

        public delegate void OnSequenceCompletedDelegate(Sequence sequence);
        /// <summary>
        /// Replaced by each SetSequence call.
        /// </summary>
        public OnSequenceCompletedDelegate OnSequenceCompleted { get; set; }
        #endregion

        #region MonoBehaviour functions
        /// <summary>
        /// Stops both spawn timers and drops the references when the component is destroyed.
        /// </summary>
        protected virtual void OnDestroy()
        {
            m_PositiveObjectsSpawnTimer.Stop();
            m_PositiveObjectsSpawnTimer = null;
            m_NegativeObjectsSpawnTimer.Stop();
            m_NegativeObjectsSpawnTimer = null;
        }

        protected virtual void Update()
        {
            // PauseManager is consulted only when its instance exists, so the controller also runs
            // without one; either pause freezes spawning and the sequence phase.
            if ((!PauseManager.IsInstanceNull && PauseManager.Instance.IsPaused) || m_IsPaused)
            {
                return;
            }

            m_PositiveObjectsSpawnTimer.Update();
            m_NegativeObjectsSpawnTimer.Update();

            if (m_CurrentSequenceTimer != null)
            {
                m_CurrentSequenceTimer.Update();
            }
        }
        #endregion

        #region Public functions
        /// <summary>
        /// Each generator contributes to both pools and receives this controller's slice and
        /// despawn handlers, so pooled objects report back here.
        /// </summary>
        public void Initialize(OnObjectSlicedDelegate onObjectSliced = null, OnObjectDespawneddDelegate onObjectDespawned = null)
        {
            // Init callbacks
            m_OnObjectSliced = onObjectSliced;
            m_OnObjectDespawned = onObjectDespawned;

            // Init objects
            for (int i = 0; i < m_SliceableObjectGenerators.Count; i++)
            {
                m_PositiveSliceableObjects.AddRange(m_SliceableObjectGenerators[i].GeneratePositiveSliceableObjectPool(this, OnSliceableObjectSliced, OnSliceableObjectDespawned));
                m_NegativeSliceableObjects.AddRange(m_SliceableObjectGenerators[i].GenerateNegativeSliceableObjectPool(this, OnSliceableObjectSliced, OnSliceableObjectDespawned));
            }

            // Init indexes array
            GenerateAvailableIndexes();
        }

        /// <summary>
        /// This function instantly stops spawning after calling it
        /// </summary>
        public void StopSpawning()
        {
            m_PositiveObjectsSpawnTimer.Stop();
            m_NegativeObjectsSpawnTimer.Stop();
        }

        /// <summary>
        /// Despawns every pooled object, empties both free-index lists and drops any queued phase
        /// timers; the cleared flag makes the next SetSequence rebuild the index lists.
        /// </summary>
        public void StopAndDespawn()
        {
            StopSpawning();

            for (int i = 0; i < m_PositiveSliceableObjects.Count; i++)
            {
                m_PositiveSliceableObjects[i].DespawnWithSliceAnim();
            }

            for (int i = 0; i < m_NegativeSliceableObjects.Count; i++)
            {
                m_NegativeSliceableObjects[i].DespawnWithSliceAnim();
            }

            ClearAvailableIndexes();
            m_SequenceTimers.Clear();
        }

        /// <summary>
        /// Removes the free indexes of every object whose ObjectType equals objType so it is no
        /// longer chosen; the objects stay in the pools, and TrimExcess only shrinks list capacity.
        /// </summary>
        public void DeprecateSliceableObjectOfType(string objType)
        {
            for (int i = 0; i < m_PositiveSliceableObjects.Count; i++)
            {
                if (m_PositiveSliceableObjects[i].ObjectType == objType)
                    MakeSpawnObjectUnavailable(m_PositiveSliceableObjects[i]);
            }
            m_PositiveSliceableObjects.TrimExcess();

            for (int i = 0; i < m_NegativeSliceableObjects.Count; i++)
            {
                if (m_NegativeSliceableObjects[i].ObjectType == objType)
                    MakeSpawnObjectUnavailable(m_NegativeSliceableObjects[i]);
            }
            m_NegativeSliceableObjects.TrimExcess();
        }

        public void PauseGame()
        {
            // The flag is set first, so Update stops ticking timers before every pooled object is
            // paused.
            m_IsPaused = true;

            foreach (SliceableObject obj in m_PositiveSliceableObjects)
            {
                obj.Pause();
            }
            foreach (SliceableObject obj in m_NegativeSliceableObjects)
            {
                obj.Pause();
            }
        }

        public void ResumeGame()
        {
            foreach (SliceableObject obj in m_PositiveSliceableObjects)
            {
                obj.Resume();
            }
            foreach (SliceableObject obj in m_NegativeSliceableObjects)
            {
                obj.Resume();
            }

            m_IsPaused = false;
        }


        /// <summary>
        /// Run a sequence that spawn a number of objects with a specified pace over a specified duration.
        /// </summary>
        public void SetSequence(Sequence sequence, OnSequenceCompletedDelegate onSequenceCompleted)
        {
            // Index lists are rebuilt only after StopAndDespawn has cleared them; otherwise the
            // existing free indexes carry over.
            if (m_AvailableIndexesCleared)
                GenerateAvailableIndexes();

            m_CurrentSequence = sequence;

            // The sequence's rates replace the base rates and stay in effect for later spawns
            // until the next sequence.
            m_BasePositiveObjectsSpawnRate = sequence.PositiveSpawnRate;
            m_BaseNegativeObjectsSpawnRate = sequence.NegativeSpawnRate;

            // The spawn phase is queued before the pause phase; StartSpawning dequeues the first
            // and OnSequenceTimerDone the second.
            m_SequenceTimers.Enqueue(new Timer(sequence.SpawnTime));
            m_SequenceTimers.Enqueue(new Timer(sequence.PauseTime));

            OnSequenceCompleted = onSequenceCompleted;
            StartSpawning();
        }
        #endregion

        #region Private functions
        protected void StartSpawning()
        {
            m_PositiveObjectsSpawnTimer.m_OnDone = OnPositiveSpawnTimerReady;
            m_NegativeObjectsSpawnTimer.m_OnDone = OnNegativeSpawnTimerReady;

            // Both spawn timers restart from a full interval; e.g. a positive rate of 2 spawns one
            // positive object every 0.5.
            m_PositiveObjectsSpawnTimer.Start(1 / m_BasePositiveObjectsSpawnRate);
            m_NegativeObjectsSpawnTimer.Start(1 / m_BaseNegativeObjectsSpawnRate);

            m_CurrentSequenceTimer = m_SequenceTimers.Dequeue();
            m_CurrentSequenceTimer.m_OnDone = OnSequenceTimerDone;
            m_CurrentSequenceTimer.Start();
        }

        /// <summary>
        /// Adds every pool index from 0 to Count-1 to the free lists, creating them on first use;
        /// e.g. pools of 3 and 2 objects give {0,1,2} and {0,1}.
        /// </summary>
        private void GenerateAvailableIndexes()
        {
            if (m_PositiveAvailableIndexes == null)
            {
                m_PositiveAvailableIndexes = new List<int>();
            }
            for (int i = 0; i < m_PositiveSliceableObjects.Count; i++)
            {
                m_PositiveAvailableIndexes.Add(i);
            }

            if (m_NegativeAvailableIndexes == null)
            {
                m_NegativeAvailableIndexes = new List<int>();
            }
            for (int i = 0; i < m_NegativeSliceableObjects.Count; i++)
            {
                m_NegativeAvailableIndexes.Add(i);
            }

            m_AvailableIndexesCleared = false;
        }

        private void ClearAvailableIndexes()
        {
            if (m_PositiveAvailableIndexes != null)
                m_PositiveAvailableIndexes.Clear();

            if (m_NegativeAvailableIndexes != null)
                m_NegativeAvailableIndexes.Clear();

            m_AvailableIndexesCleared = true;
        }

        protected virtual void OnSliceableObjectSliced(SliceableObject sliceableObject)
        {
            // The outside callback runs before the object's index goes back into its free list.
            if (m_OnObjectSliced != null)
            {
                m_OnObjectSliced(sliceableObject);
            }
            MakeSpawnObjectAvailableAgain(sliceableObject);
        }

        protected virtual void OnSliceableObjectDespawned(SliceableObject sliceableObject)
        {
            if (m_OnObjectDespawned != null)
            {
                m_OnObjectDespawned(sliceableObject);
            }
            MakeSpawnObjectAvailableAgain(sliceableObject);
        }

        /// <summary>
        /// Finds the object by reference, searching the positive pool first, and adds its index to
        /// the matching free list; an object in neither pool changes nothing.
        /// </summary>
        protected virtual void MakeSpawnObjectAvailableAgain(SliceableObject sliceableObject)
        {
            for (int i = 0; i < m_PositiveSliceableObjects.Count; i++)
            {
                if (m_PositiveSliceableObjects[i] == sliceableObject)
                {
                    m_PositiveAvailableIndexes.Add(i);
                    return;
                }
            }
            for (int i = 0; i < m_NegativeSliceableObjects.Count; i++)
            {
                if (m_NegativeSliceableObjects[i] == sliceableObject)
                {
                    m_NegativeAvailableIndexes.Add(i);
                    return;
                }
            }
        }

        protected virtual void MakeSpawnObjectUnavailable(SliceableObject sliceableObject)
        {
            for (int i = 0; i < m_PositiveSliceableObjects.Count; i++)
            {
                if (m_PositiveSliceableObjects[i] == sliceableObject)
                {
                    // Remove drops the first occurrence of the index value, not the item at that
                    // position.
                    m_PositiveAvailableIndexes.Remove(i);
                    return;
                }
            }
            for (int i = 0; i < m_NegativeSliceableObjects.Count; i++)
            {
                if (m_NegativeSliceableObjects[i] == sliceableObject)
                {
                    m_NegativeAvailableIndexes.Remove(i);
                    return;
                }
            }
        }

        protected virtual void OnPositiveSpawnTimerReady()
        {
            // Return if there is no available object
            if (m_PositiveAvailableIndexes.Count == 0)
            {
                m_PositiveObjectsSpawnTimer.Start(1 / m_BasePositiveObjectsSpawnRate);
                return;
            }

            // With int arguments Random.Range excludes the upper bound, so randomIndex is a valid
            // position; the index is removed after Spawn so the object cannot be picked again
            // while it is out.
            int randomIndex = Random.Range(0, m_PositiveAvailableIndexes.Count);
            m_PositiveSliceableObjects[m_PositiveAvailableIndexes[randomIndex]].Spawn();
            m_PositiveAvailableIndexes.RemoveAt(randomIndex);

            // Start timer again
            m_PositiveObjectsSpawnTimer.Start(1 / m_BasePositiveObjectsSpawnRate);
        }

        /// <summary>
        /// Mirrors OnPositiveSpawnTimerReady for the negative pool and rate.
        /// </summary>
        protected virtual void OnNegativeSpawnTimerReady()
        {
            // Return if there is no available object
            if (m_NegativeAvailableIndexes.Count == 0)
            {
                m_NegativeObjectsSpawnTimer.Start(1 / m_BaseNegativeObjectsSpawnRate);
                return;
            }

            int randomIndex = Random.Range(0, m_NegativeAvailableIndexes.Count);
            m_NegativeSliceableObjects[m_NegativeAvailableIndexes[randomIndex]].Spawn();
            m_NegativeAvailableIndexes.RemoveAt(randomIndex);

            // Start timer again
            m_NegativeObjectsSpawnTimer.Start(1 / m_BaseNegativeObjectsSpawnRate);
        }

        protected void OnSequenceTimerDone()
        {
            // An empty queue means the pause phase has just ended, so the sequence is reported
            // complete; otherwise the spawn phase has ended and the pause phase starts.
            if (m_SequenceTimers.Count == 0)
            {
                if (OnSequenceCompleted != null)
                {
                    OnSequenceCompleted(m_CurrentSequence);
                }
            }
            else
            {
                // Should first stop spawning then dequeue the timer in case there are multiple sequences
                StopSpawning();
                m_CurrentSequenceTimer = m_SequenceTimers.Dequeue();
                m_CurrentSequenceTimer.m_OnDone = OnSequenceTimerDone;
                m_CurrentSequenceTimer.Start();
            }
        }
        #endregion
    }
}
