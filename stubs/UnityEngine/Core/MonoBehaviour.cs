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
            return EngineLoop.StartCoroutine(this, routine, null);
        }

        /// <summary>Starts the coroutine method of this name.</summary>
        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            IEnumerator routine = EngineLoop.CallMethodReturning(this, methodName, value) as IEnumerator;
            if (routine == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return EngineLoop.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(Coroutine routine)
        {
            EngineLoop.StopCoroutines(this, c => c == routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            EngineLoop.StopCoroutines(this, c => c.m_Routine == routine);
        }

        public void StopCoroutine(string methodName)
        {
            EngineLoop.StopCoroutines(this, c => c.m_MethodName == methodName);
        }

        public void StopAllCoroutines()
        {
            EngineLoop.StopCoroutines(this, c => true);
        }
        #endregion

        #region Invoke
        /// <summary>Calls the named method after a delay in seconds.</summary>
        public void Invoke(string methodName, float time)
        {
            EngineLoop.AddInvoke(this, methodName, time, -1f);
        }

        /// <summary>Calls the named method after a delay, then every repeatRate seconds.</summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            EngineLoop.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            EngineLoop.CancelInvokes(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            EngineLoop.CancelInvokes(this, methodName);
        }

        public bool IsInvoking()
        {
            return EngineLoop.IsInvoking(this, null);
        }

        public bool IsInvoking(string methodName)
        {
            return EngineLoop.IsInvoking(this, methodName);
        }
        #endregion

        #region Logging
        public static void print(object message)
        {
            Debug.Log(message);
        }
        #endregion
    }
}
