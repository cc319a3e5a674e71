using System;
using System.Collections.Generic;
using UnityEngine;

namespace SlicingMinigameEngine
{
    /// <summary>
    /// Dispatches sliceable objects by scenario: a scenario is a group of objects laid out where
    /// they spawn, thrown together. One scenario is in play at a time; when all of its objects are
    /// sliced or gone, the next one is picked at random, each scenario weighted by its rate.
    /// Objects of a deprecated type are no longer thrown.
    /// </summary>
    public class SliceableObjectDispatcher : MonoBehaviour
    {
        #region Inner types
        [Serializable]
        public struct sControlledDispatchingScenario
        {
            /// <summary>
            /// Holds the scenario's objects as children, each at its spawn position.
            /// </summary>
            public GameObject Scenario;
            /// <summary>
            /// How often the scenario is picked, relative to the others; zero never picks it.
            /// </summary>
            public float ScenarioRate;
        }
        #endregion

        #region Editor Fields
        [Header("Scenarios")]
        [SerializeField]
        protected List<sControlledDispatchingScenario> m_Scenarios = new List<sControlledDispatchingScenario>();
        [SerializeField]
        protected float m_DelayBetweenScenarios = 1f;

        [Header("Cursor")]
        [SerializeField]
        protected TrailObject m_Cursor;
        #endregion

        #region Private Fields
        protected List<List<SliceableObject>> m_ScenarioObjects = new List<List<SliceableObject>>();
        protected List<string> m_DeprecatedTypes = new List<string>();
        protected SliceableObject.OnObjectSlicedDelegate m_OnObjectSliced;
        protected SliceableObject.OnObjectSlicedDelegate m_OnObjectDespawned;
        protected Timer m_DispatchTimer = new Timer(0f);
        protected bool m_IsSpawning;
        protected bool m_IsPaused;
        #endregion

        #region Properties
        /// <summary>
        /// The slicing trail the player draws.
        /// </summary>
        public TrailObject Cursor { get { return m_Cursor; } }
        #endregion

        #region MonoBehaviour
        protected virtual void Update()
        {
            if ((!PauseManager.IsInstanceNull && PauseManager.Instance.IsPaused) || m_IsPaused)
            {
                return;
            }

            m_DispatchTimer.Update();
        }
        #endregion

        #region Public functions
        /// <summary>
        /// Takes the scenarios' objects out of view, ready to be thrown, keeps the callbacks told
        /// of each slice and despawn, and turns the cursor on. Must run before StartSpawning.
        /// </summary>
        public void Initialize(SliceableObject.OnObjectSlicedDelegate onObjectSliced = null, SliceableObject.OnObjectSlicedDelegate onObjectDespawned = null)
        {
            m_OnObjectSliced = onObjectSliced;
            m_OnObjectDespawned = onObjectDespawned;
            m_DispatchTimer.m_OnDone = DispatchNextScenario;

            m_ScenarioObjects.Clear();
            for (int i = 0; i < m_Scenarios.Count; i++)
            {
                List<SliceableObject> objects = new List<SliceableObject>(m_Scenarios[i].Scenario.GetComponentsInChildren<SliceableObject>(true));
                foreach (SliceableObject sliceableObject in objects)
                {
                    sliceableObject.SpawnPosition = sliceableObject.transform.position;
                    sliceableObject.OnObjectSliced = OnSliceableObjectSliced;
                    sliceableObject.OnObjectDespawned = OnSliceableObjectDespawned;
                    sliceableObject.gameObject.SetActive(false);
                }
                m_ScenarioObjects.Add(objects);
            }

            if (m_Cursor != null)
            {
                m_Cursor.Enabled = true;
            }
        }

        /// <summary>
        /// Starts (or restarts) throwing scenarios, with every type allowed again.
        /// </summary>
        public void StartSpawning()
        {
            m_DeprecatedTypes.Clear();
            m_IsSpawning = true;
            m_IsPaused = false;
            m_DispatchTimer.Stop();

            if (!IsAnyObjectInPlay())
            {
                DispatchNextScenario();
            }
        }

        /// <summary>
        /// Freezes dispatching and every object in play.
        /// </summary>
        public void PauseGame()
        {
            m_IsPaused = true;
            ForEachObjectInPlay(sliceableObject => sliceableObject.Pause());
        }

        public void ResumeGame()
        {
            ForEachObjectInPlay(sliceableObject => sliceableObject.Resume());
            m_IsPaused = false;
        }

        /// <summary>
        /// Nothing more is thrown, and the objects in play burst away.
        /// </summary>
        public void StopAndDespawn()
        {
            m_IsSpawning = false;
            m_DispatchTimer.Stop();
            ForEachObjectInPlay(sliceableObject => sliceableObject.DespawnWithSliceAnim());
        }

        /// <summary>
        /// The objects in play burst away and dispatching is paused, until ResumeGame or
        /// StartSpawning.
        /// </summary>
        public void DespawnAndPause()
        {
            m_IsPaused = true;
            ForEachObjectInPlay(sliceableObject => sliceableObject.DespawnWithSliceAnim());
        }

        /// <summary>
        /// Objects of this type are no longer thrown (those in play stay) until StartSpawning.
        /// </summary>
        public void DeprecateSliceableObjectOfType(string objectType)
        {
            if (!m_DeprecatedTypes.Contains(objectType))
            {
                m_DeprecatedTypes.Add(objectType);
            }
        }
        #endregion

        #region Private functions
        /// <summary>
        /// Throws the available objects of a scenario picked at random by rate; when no scenario
        /// has any, tries again after the delay.
        /// </summary>
        protected void DispatchNextScenario()
        {
            if (!m_IsSpawning)
            {
                return;
            }

            float totalRate = 0f;
            for (int i = 0; i < m_ScenarioObjects.Count; i++)
            {
                if (HasAvailableObject(i))
                {
                    totalRate += Mathf.Max(0f, m_Scenarios[i].ScenarioRate);
                }
            }

            int scenario = -1;
            if (totalRate > 0f)
            {
                float pick = UnityEngine.Random.Range(0f, totalRate);
                for (int i = 0; i < m_ScenarioObjects.Count; i++)
                {
                    if (!HasAvailableObject(i) || m_Scenarios[i].ScenarioRate <= 0f)
                    {
                        continue;
                    }

                    scenario = i;
                    pick -= m_Scenarios[i].ScenarioRate;
                    if (pick < 0f)
                    {
                        break;
                    }
                }
            }

            if (scenario < 0)
            {
                m_DispatchTimer.Start(m_DelayBetweenScenarios);
                return;
            }

            foreach (SliceableObject sliceableObject in m_ScenarioObjects[scenario])
            {
                if (IsAvailable(sliceableObject))
                {
                    sliceableObject.Spawn();
                }
            }
        }

        protected bool HasAvailableObject(int scenario)
        {
            return m_ScenarioObjects[scenario].Exists(IsAvailable);
        }

        /// <summary>
        /// An object can be thrown once it is put away: a sliced one stays out while it waits,
        /// hidden, for its explosion effect.
        /// </summary>
        protected bool IsAvailable(SliceableObject sliceableObject)
        {
            return !sliceableObject.gameObject.activeSelf && !m_DeprecatedTypes.Contains(sliceableObject.ObjectType);
        }

        protected bool IsAnyObjectInPlay()
        {
            return m_ScenarioObjects.Exists(objects => objects.Exists(sliceableObject => sliceableObject.IsSpawned));
        }

        protected void ForEachObjectInPlay(Action<SliceableObject> action)
        {
            foreach (List<SliceableObject> objects in m_ScenarioObjects)
            {
                foreach (SliceableObject sliceableObject in objects)
                {
                    if (sliceableObject.IsSpawned)
                    {
                        action(sliceableObject);
                    }
                }
            }
        }

        protected virtual void OnSliceableObjectSliced(SliceableObject sliceableObject)
        {
            if (m_OnObjectSliced != null)
            {
                m_OnObjectSliced(sliceableObject);
            }

            OnObjectLeftPlay();
        }

        protected virtual void OnSliceableObjectDespawned(SliceableObject sliceableObject)
        {
            if (m_OnObjectDespawned != null)
            {
                m_OnObjectDespawned(sliceableObject);
            }

            OnObjectLeftPlay();
        }

        /// <summary>
        /// The next scenario comes after the delay once the last object of this one is gone.
        /// </summary>
        protected void OnObjectLeftPlay()
        {
            if (m_IsSpawning && !IsAnyObjectInPlay() && !m_DispatchTimer.IsStarted)
            {
                m_DispatchTimer.Start(m_DelayBetweenScenarios);
            }
        }
        #endregion
    }
}
