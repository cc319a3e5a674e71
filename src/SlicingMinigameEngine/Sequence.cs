using System;
using UnityEngine;

namespace SlicingMinigameEngine
{
    /// <summary>
    /// One phase of a slicing round: objects spawn at the given rates for SpawnTime seconds, then
    /// nothing spawns for PauseTime seconds.
    /// </summary>
    [Serializable]
    public class Sequence
    {
        #region Editor Fields
        [SerializeField]
        protected float m_SpawnTime = 10f;
        [SerializeField]
        protected float m_PauseTime = 2f;
        [SerializeField, Tooltip("Nb. SliceableObject / sec")]
        protected float m_PositiveSpawnRate = .5f;
        [SerializeField, Tooltip("Nb. SliceableObject / sec")]
        protected float m_NegativeSpawnRate = .5f;
        #endregion

        #region Properties
        /// <summary>
        /// Seconds during which objects spawn.
        /// </summary>
        public float SpawnTime { get { return m_SpawnTime; } }

        /// <summary>
        /// Seconds without spawning after the spawn time.
        /// </summary>
        public float PauseTime { get { return m_PauseTime; } }

        public float PositiveSpawnRate { get { return m_PositiveSpawnRate; } }

        public float NegativeSpawnRate { get { return m_NegativeSpawnRate; } }
        #endregion
    }
}
