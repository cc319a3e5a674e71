// Stands in for UnityEngine.Time: frame timing, advanced by EngineHost.RunFrame.
namespace UnityEngine
{
    /// <summary>Frame timing of the engine loop.</summary>
    public static class Time
    {
        #region Properties
        /// <summary>Seconds the last frame took.</summary>
        public static float deltaTime { get; private set; }

        /// <summary>Game time at the start of this frame.</summary>
        public static float time { get; private set; }

        /// <summary>Game time not scaled by a time scale (there is none here, so the same as time).</summary>
        public static float unscaledTime
        {
            get { return time; }
        }

        /// <summary>Seconds since the start (the frames' time here: there is no wall clock).</summary>
        public static float realtimeSinceStartup
        {
            get { return time; }
        }

        /// <summary>Frames run since the start.</summary>
        public static int frameCount { get; private set; }
        #endregion

        #region Engine side
        /// <summary>Advances the clock by one frame.</summary>
        internal static void Advance(float delta)
        {
            frameCount++;
            deltaTime = delta;
            time += delta;
        }

        internal static void ResetClock()
        {
            frameCount = 0;
            deltaTime = 0f;
            time = 0f;
        }
        #endregion
    }
}
