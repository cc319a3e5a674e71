// Stands in for the engine's coroutine and yield-instruction types; EngineLoop steps them frame by frame.
using System.Collections;

namespace UnityEngine
{
    /// <summary>Base of the objects a coroutine may yield.</summary>
    public class YieldInstruction
    {
    }

    /// <summary>A running coroutine; yielding it waits until it finishes.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        #region Fields
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        /// <summary>The coroutine that yielded this one's enumerator (stopped with it), if any.</summary>
        internal Coroutine m_ImplicitParent;
        /// <summary>The coroutine waiting for this one to finish.</summary>
        internal Coroutine m_Waiter;
        internal bool m_Done;
        internal CoroutineWait m_Wait;
        internal int m_YieldFrame;
        internal float m_WaitSeconds;
        internal float m_Elapsed;
        #endregion

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Routine = routine;
        }
    }

    /// <summary>What a suspended coroutine waits for.</summary>
    internal enum CoroutineWait
    {
        NextFrame,
        Seconds,
        EndOfFrame,
        Child
    }

    /// <summary>Suspends a coroutine for the given seconds of game time.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    /// <summary>Suspends a coroutine until the end of the frame (after LateUpdate).</summary>
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>An asynchronous engine operation; here every operation completes at once.</summary>
    public class AsyncOperation : YieldInstruction
    {

        public float progress
        {
            get { return 1f; }
        }
    }

    /// <summary>An asynchronous Resources load, done at once.</summary>
    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;

        public Object asset
        {
            get { return m_Asset; }
        }
    }
}
