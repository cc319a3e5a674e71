// Stands in for UnityEngine.MonoBehaviour: the base of game scripts, with coroutines and Invoke driven by EngineLoop.
using System.Collections;

namespace UnityEngine
{
    /// <summary>Base class of game scripts; its life-cycle methods are found by name and called by the engine loop.</summary>
    public class MonoBehaviour : Behaviour
    {
        #region Life-cycle state
        internal bool m_Awoken;
        internal bool m_Started;
        internal bool m_EnableCalled;
        #endregion

        #region Coroutines
        /// <summary>Starts a coroutine: it runs at once up to its first yield.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineLoop.StartCoroutine(this, routine);
        }

        /// <summary>Starts the coroutine method of this name.</summary>
        public Coroutine StartCoroutine(string methodName)
        {
            IEnumerator routine = EngineLoop.CallMethodReturning(this, methodName) as IEnumerator;
            if (routine == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return EngineLoop.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            EngineLoop.StopCoroutines(this, c => c == routine);
        }
        #endregion

        #region Invoke
        /// <summary>Calls the named method after a delay in seconds.</summary>
        public void Invoke(string methodName, float time)
        {
            EngineLoop.AddInvoke(this, methodName, time);
        }

        public void CancelInvoke(string methodName)
        {
            EngineLoop.CancelInvokes(this, methodName);
        }
        #endregion
    }
}
