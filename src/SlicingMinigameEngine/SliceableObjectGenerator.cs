using System.Collections.Generic;
using UnityEngine;

namespace SlicingMinigameEngine
{
    /// <summary>
    /// Makes the pools of sliceable objects a minigame controller spawns from: copies of its
    /// positive (to slice) and negative (to avoid) prefabs, thrown from this generator's position
    /// toward its peek destinations.
    /// </summary>
    public class SliceableObjectGenerator : MonoBehaviour
    {
        #region Editor Fields
        [Header("Prefabs")]
        [SerializeField]
        protected List<SliceableObject> m_PositiveSliceableObjects = new List<SliceableObject>();
        [SerializeField]
        protected List<SliceableObject> m_NegativeSliceableObjects = new List<SliceableObject>();
        /// <summary>
        /// Copies made of each prefab, so that many of one kind can be in play at once.
        /// </summary>
        [SerializeField]
        protected int m_NbCopiesPerObject = 3;

        [Header("Trajectory")]
        [SerializeField]
        protected List<Transform> m_PeekDestinations = new List<Transform>();
        [SerializeField]
        protected Vector2 m_DespawnMargins = new Vector2(100f, 100f);
        #endregion

        #region Private Fields
        protected Vector3 m_SpawnPosition;
        #endregion

        #region MonoBehaviour
        protected virtual void Awake()
        {
            m_SpawnPosition = transform.position;
        }
        #endregion

        #region Public functions
        public List<SliceableObject> GeneratePositiveSliceableObjectPool(SliceableObjectMinigameController controller, SliceableObject.OnObjectSlicedDelegate onObjectSliced, SliceableObject.OnObjectSlicedDelegate onObjectDespawned)
        {
            return GeneratePool(m_PositiveSliceableObjects, controller, onObjectSliced, onObjectDespawned);
        }

        public List<SliceableObject> GenerateNegativeSliceableObjectPool(SliceableObjectMinigameController controller, SliceableObject.OnObjectSlicedDelegate onObjectSliced, SliceableObject.OnObjectSlicedDelegate onObjectDespawned)
        {
            return GeneratePool(m_NegativeSliceableObjects, controller, onObjectSliced, onObjectDespawned);
        }
        #endregion

        #region Private functions
        /// <summary>
        /// The copies are parented to the controller and kept hidden until spawned.
        /// </summary>
        protected List<SliceableObject> GeneratePool(List<SliceableObject> prefabs, SliceableObjectMinigameController controller, SliceableObject.OnObjectSlicedDelegate onObjectSliced, SliceableObject.OnObjectSlicedDelegate onObjectDespawned)
        {
            List<SliceableObject> pool = new List<SliceableObject>();
            foreach (SliceableObject prefab in prefabs)
            {
                for (int i = 0; i < m_NbCopiesPerObject; i++)
                {
                    SliceableObject copy = Instantiate(prefab, controller.transform);
                    copy.name = prefab.name;
                    copy.SpawnPosition = m_SpawnPosition;
                    copy.PeekDestinations.AddRange(m_PeekDestinations);
                    copy.DespawnMargins = m_DespawnMargins;
                    copy.OnObjectSliced = onObjectSliced;
                    copy.OnObjectDespawned = onObjectDespawned;
                    copy.gameObject.SetActive(false);
                    pool.Add(copy);
                }
            }

            return pool;
        }
        #endregion
    }
}
