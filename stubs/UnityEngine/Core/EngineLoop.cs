// The engine stand-in's scene and frame loop: the live objects, the life-cycle calls (found by name through reflection),
// coroutines, Invoke and the destroy queue. EngineHost drives it; nothing in the game calls it directly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The scene's objects and the per-frame work of the engine.</summary>
    internal static class EngineLoop
    {
        #region Nested types
        /// <summary>A pending Invoke.</summary>
        private sealed class InvokeEntry
        {
            public MonoBehaviour m_Owner;
            public string m_MethodName;
            public float m_DueTime;
            public bool m_Cancelled;
        }
        #endregion

        #region Fields
        private static readonly List<GameObject> s_Objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        private static readonly List<Object> s_DestroyQueue = new List<Object>();
        private static readonly Dictionary<string, MethodInfo> s_MethodCache = new Dictionary<string, MethodInfo>();
        #endregion

        #region Objects
        internal static void Register(GameObject go)
        {
            s_Objects.Add(go);
        }

        /// <summary>A copy of the list of live GameObjects, in creation order.</summary>
        internal static GameObject[] AllGameObjects()
        {
            return s_Objects.ToArray();
        }

        internal static void OnComponentAdded(Component component)
        {
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                s_Behaviours.Add(behaviour);
            }
        }

        /// <summary>The object and its descendants, parents first.</summary>
        internal static List<GameObject> Subtree(GameObject root)
        {
            List<GameObject> result = new List<GameObject>();
            CollectSubtree(root, result);
            return result;
        }

        private static void CollectSubtree(GameObject go, List<GameObject> result)
        {
            result.Add(go);
            foreach (Transform child in go.transform.m_Children)
            {
                CollectSubtree(child.gameObject, result);
            }
        }
        #endregion

        #region Activation
        /// <summary>activeInHierarchy of the object and its descendants, before a change.</summary>
        internal static Dictionary<GameObject, bool> ActivationStates(GameObject root)
        {
            Dictionary<GameObject, bool> states = new Dictionary<GameObject, bool>();
            foreach (GameObject go in Subtree(root))
            {
                states[go] = go.activeInHierarchy;
            }
            return states;
        }

        /// <summary>Calls Awake/OnEnable on what became active and OnDisable on what became inactive (its coroutines stop).</summary>
        internal static void ApplyActivationChanges(GameObject root, Dictionary<GameObject, bool> before)
        {
            foreach (KeyValuePair<GameObject, bool> pair in before)
            {
                GameObject go = pair.Key;
                if (go.m_Destroyed)
                {
                    continue;
                }
                bool now = go.activeInHierarchy;
                if (now == pair.Value)
                {
                    continue;
                }
                foreach (Component component in go.m_Components.ToArray())
                {
                    if (now)
                    {
                        AwakeAndEnable(component);
                    }
                    else
                    {
                        MonoBehaviour behaviour = component as MonoBehaviour;
                        if (behaviour != null)
                        {
                            Disable(behaviour);
                            StopCoroutines(behaviour, c => true);
                        }
                    }
                }
            }
        }

        /// <summary>Awake (the first time) then OnEnable, for a component on an active object.</summary>
        internal static void AwakeAndEnable(Component component)
        {
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour == null || behaviour.m_Destroyed || !behaviour.gameObject.activeInHierarchy)
            {
                return;
            }
            if (!behaviour.m_Awoken)
            {
                behaviour.m_Awoken = true;
                CallLifeCycle(behaviour, "Awake");
            }
            if (behaviour.m_Enabled && !behaviour.m_EnableCalled && !behaviour.m_Destroyed && behaviour.gameObject.activeInHierarchy)
            {
                behaviour.m_EnableCalled = true;
                CallLifeCycle(behaviour, "OnEnable");
            }
        }

        private static void Disable(MonoBehaviour behaviour)
        {
            if (behaviour.m_EnableCalled)
            {
                behaviour.m_EnableCalled = false;
                CallLifeCycle(behaviour, "OnDisable");
            }
        }

        /// <summary>Behaviour.enabled changed: OnEnable/OnDisable when its object is active and it is awake.</summary>
        internal static void OnEnabledChanged(Behaviour behaviour)
        {
            MonoBehaviour script = behaviour as MonoBehaviour;
            if (script == null || !script.m_Awoken || script.m_Destroyed || !script.gameObject.activeInHierarchy)
            {
                return;
            }
            if (script.m_Enabled && !script.m_EnableCalled)
            {
                script.m_EnableCalled = true;
                CallLifeCycle(script, "OnEnable");
            }
            else if (!script.m_Enabled)
            {
                Disable(script);
            }
        }
        #endregion

        #region Destroying
        internal static void QueueDestroy(Object target)
        {
            s_DestroyQueue.Add(target);
        }

        /// <summary>Destroys at once: a GameObject with its children and components (OnDisable, OnDestroy), a component, or an asset.</summary>
        internal static void DestroyNow(Object target)
        {
            if (target.m_Destroyed)
            {
                return;
            }
            GameObject go = target as GameObject;
            Component component = target as Component;
            if (go != null)
            {
                DestroyGameObject(go);
            }
            else if (component != null)
            {
                DestroyComponent(component);
            }
            else
            {
                target.m_Destroyed = true;
            }
        }

        private static void DestroyGameObject(GameObject root)
        {
            List<GameObject> subtree = Subtree(root);
            foreach (GameObject go in subtree)
            {
                foreach (Component component in go.m_Components.ToArray())
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (behaviour != null)
                    {
                        Disable(behaviour);
                    }
                }
            }
            foreach (GameObject go in subtree)
            {
                foreach (Component component in go.m_Components.ToArray())
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (behaviour != null && behaviour.m_Awoken && !behaviour.m_Destroyed)
                    {
                        CallLifeCycle(behaviour, "OnDestroy");
                    }
                }
            }
            Transform parent = root.transform.m_Parent;
            if (parent != null)
            {
                parent.m_Children.RemoveAll(t => ReferenceEquals(t, root.transform));
            }
            foreach (GameObject go in subtree)
            {
                foreach (Component component in go.m_Components)
                {
                    ForgetComponent(component);
                }
                go.m_Destroyed = true;
                s_Objects.RemoveAll(o => ReferenceEquals(o, go));
            }
        }

        private static void DestroyComponent(Component component)
        {
            if (component is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                Disable(behaviour);
                if (behaviour.m_Awoken)
                {
                    CallLifeCycle(behaviour, "OnDestroy");
                }
            }
            if (component.m_GameObject != null)
            {
                component.m_GameObject.m_Components.RemoveAll(c => ReferenceEquals(c, component));
            }
            ForgetComponent(component);
        }

        private static void ForgetComponent(Component component)
        {
            component.m_Destroyed = true;
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                StopCoroutines(behaviour, c => true);
                CancelInvokes(behaviour, null);
                s_Behaviours.RemoveAll(b => ReferenceEquals(b, behaviour));
            }
        }

        /// <summary>Destroys every root object (but those kept by DontDestroyOnLoad unless includeKept).</summary>
        internal static void DestroyAll(bool includeKept)
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.m_Destroyed && go.transform.m_Parent == null && (includeKept || !go.m_DontDestroyOnLoad))
                {
                    DestroyNow(go);
                }
            }
        }

        private static void ProcessDestroyQueue()
        {
            foreach (Object target in s_DestroyQueue.ToArray())
            {
                s_DestroyQueue.Remove(target);
                DestroyNow(target);
            }
        }
        #endregion

        #region Frame
        /// <summary>One frame: scene load, Start, Update, Invoke, coroutines, LateUpdate, end-of-frame coroutines, destroys.</summary>
        internal static void RunFrame(float deltaTime)
        {
            // Unity runs FixedUpdate at a fixed timestep before Update, but this frame loop never
            // calls FixedUpdate.
            Time.Advance(deltaTime);
            SceneManagement.SceneManager.ProcessPendingLoad();

            foreach (MonoBehaviour behaviour in s_Behaviours.ToArray())
            {
                if (!behaviour.m_Destroyed && behaviour.m_Awoken && !behaviour.m_Started && behaviour.isActiveAndEnabled)
                {
                    behaviour.m_Started = true;
                    IEnumerator routine = CallLifeCycle(behaviour, "Start") as IEnumerator;
                    if (routine != null)
                    {
                        StartCoroutine(behaviour, routine);
                    }
                }
            }
            CallOnStarted("Update");
            RunInvokes();
            StepCoroutines(false);
            EngineComponents.Tick(Time.deltaTime);
            CallOnStarted("LateUpdate");
            StepCoroutines(true);
            ProcessDestroyQueue();
            Input.EndFrame();
        }

        private static void CallOnStarted(string methodName)
        {
            foreach (MonoBehaviour behaviour in s_Behaviours.ToArray())
            {
                if (!behaviour.m_Destroyed && behaviour.m_Started && behaviour.isActiveAndEnabled)
                {
                    CallLifeCycle(behaviour, methodName);
                }
            }
        }

        /// <summary>Forgets every object, coroutine, Invoke and pending destroy.</summary>
        internal static void Clear()
        {
            for (int i = 0; i < 10 && s_Objects.Count > 0; i++)
            {
                DestroyAll(true);
            }
            foreach (GameObject go in s_Objects)
            {
                go.m_Destroyed = true;
            }
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_DestroyQueue.Clear();
        }
        #endregion

        #region Reflection calls
        /// <summary>The instance method of this name on the type or its bases (any access) taking the given parameter count.</summary>
        private static MethodInfo FindMethod(Type type, string methodName, int parameterCount)
        {
            string key = type.FullName + ":" + methodName + ":" + parameterCount;
            MethodInfo method;
            if (s_MethodCache.TryGetValue(key, out method))
            {
                return method;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (candidate.Name == methodName && candidate.GetParameters().Length == parameterCount && !candidate.IsGenericMethodDefinition)
                    {
                        method = candidate;
                        break;
                    }
                }
                if (method != null)
                {
                    break;
                }
            }
            s_MethodCache[key] = method;
            return method;
        }

        /// <summary>Calls a life-cycle method if the script has one; an exception is logged, as the engine does.</summary>
        private static object CallLifeCycle(MonoBehaviour behaviour, string methodName)
        {
            MethodInfo method = FindMethod(behaviour.GetType(), methodName, 0);
            return method == null ? null : Call(behaviour, method, null);
        }

        private static object Call(MonoBehaviour behaviour, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(behaviour, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        /// <summary>Calls the named method (with the value as its one argument when it takes one); false where there is none.</summary>
        internal static bool CallMethod(MonoBehaviour behaviour, string methodName, object value)
        {
            MethodInfo method = FindMethod(behaviour.GetType(), methodName, 1);
            if (method != null)
            {
                Call(behaviour, method, new object[] { value });
                return true;
            }
            method = FindMethod(behaviour.GetType(), methodName, 0);
            if (method != null)
            {
                Call(behaviour, method, null);
                return true;
            }
            return false;
        }

        internal static object CallMethodReturning(MonoBehaviour behaviour, string methodName)
        {
            MethodInfo method = FindMethod(behaviour.GetType(), methodName, 0);
            return method == null ? null : Call(behaviour, method, null);
        }
        #endregion

        #region Coroutines
        /// <summary>Starts a coroutine and runs it to its first yield; null (and an error) on an inactive object.</summary>
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: the routine is null.");
                return null;
            }
            if (owner.m_Destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(owner, routine);
            s_Coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        /// <summary>Resumes a coroutine up to its next yield and records what it waits for.</summary>
        private static void Step(Coroutine coroutine)
        {
            if (coroutine.m_Done)
            {
                return;
            }
            bool more;
            try
            {
                more = coroutine.m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (coroutine.m_Done)
            {
                return;
            }
            if (!more)
            {
                Finish(coroutine);
                return;
            }
            object yielded = coroutine.m_Routine.Current;
            coroutine.m_YieldFrame = Time.frameCount;
            coroutine.m_Wait = CoroutineWait.NextFrame;
            // Any yielded value not matched below, null included, leaves the wait at NextFrame, so
            // the coroutine resumes in the next frame's pass after Update. Unity instead resumes a
            // yielded WaitForFixedUpdate after the physics step.
            if (yielded is WaitForSeconds)
            {
                coroutine.m_Wait = CoroutineWait.Seconds;
                coroutine.m_WaitSeconds = ((WaitForSeconds)yielded).m_Seconds;
                coroutine.m_Elapsed = 0f;
            }
            else if (yielded is WaitForEndOfFrame)
            {
                coroutine.m_Wait = CoroutineWait.EndOfFrame;
            }
            else if (yielded is Coroutine)
            {
                Coroutine child = (Coroutine)yielded;
                if (!child.m_Done)
                {
                    child.m_Waiter = coroutine;
                    coroutine.m_Wait = CoroutineWait.Child;
                }
            }
            else if (yielded is IEnumerator)
            {
                Coroutine child = new Coroutine(coroutine.m_Owner, (IEnumerator)yielded);
                child.m_ImplicitParent = coroutine;
                child.m_Waiter = coroutine;
                coroutine.m_Wait = CoroutineWait.Child;
                s_Coroutines.Add(child);
                Step(child);
            }
        }

        /// <summary>Ends a coroutine; the one waiting for it resumes at once.</summary>
        private static void Finish(Coroutine coroutine)
        {
            coroutine.m_Done = true;
            s_Coroutines.Remove(coroutine);
            Coroutine waiter = coroutine.m_Waiter;
            if (waiter != null && !waiter.m_Done && waiter.m_Wait == CoroutineWait.Child)
            {
                Step(waiter);
            }
        }

        /// <summary>Resumes the coroutines whose wait is over (the end-of-frame ones when endOfFrame).</summary>
        private static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine coroutine in s_Coroutines.ToArray())
            {
                if (coroutine.m_Done)
                {
                    continue;
                }
                if (coroutine.m_Owner.m_Destroyed || !coroutine.m_Owner.gameObject.activeInHierarchy)
                {
                    Stop(coroutine);
                    continue;
                }
                if (endOfFrame)
                {
                    if (coroutine.m_Wait == CoroutineWait.EndOfFrame && coroutine.m_YieldFrame <= Time.frameCount)
                    {
                        coroutine.m_YieldFrame = int.MaxValue;
                        Step(coroutine);
                    }
                    continue;
                }
                if (coroutine.m_YieldFrame >= Time.frameCount)
                {
                    continue;
                }
                if (coroutine.m_Wait == CoroutineWait.NextFrame)
                {
                    Step(coroutine);
                }
                else if (coroutine.m_Wait == CoroutineWait.Seconds)
                {
                    coroutine.m_Elapsed += Time.deltaTime;
                    if (coroutine.m_Elapsed >= coroutine.m_WaitSeconds)
                    {
                        Step(coroutine);
                    }
                }
            }
        }

        private static void Stop(Coroutine coroutine)
        {
            coroutine.m_Done = true;
            s_Coroutines.Remove(coroutine);
            foreach (Coroutine child in s_Coroutines.ToArray())
            {
                if (child.m_ImplicitParent == coroutine)
                {
                    Stop(child);
                }
            }
        }

        /// <summary>Stops the owner's coroutines that match.</summary>
        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine coroutine in s_Coroutines.ToArray())
            {
                if (coroutine.m_Owner == (object)owner && !coroutine.m_Done && match(coroutine))
                {
                    Stop(coroutine);
                }
            }
        }
        #endregion

        #region Invoke
        internal static void AddInvoke(MonoBehaviour owner, string methodName, float delay)
        {
            InvokeEntry entry = new InvokeEntry();
            entry.m_Owner = owner;
            entry.m_MethodName = methodName;
            entry.m_DueTime = Time.time + delay;
            s_Invokes.Add(entry);
        }

        internal static void CancelInvokes(MonoBehaviour owner, string methodName)
        {
            foreach (InvokeEntry entry in s_Invokes.ToArray())
            {
                if (entry.m_Owner == (object)owner && (methodName == null || entry.m_MethodName == methodName))
                {
                    entry.m_Cancelled = true;
                    s_Invokes.Remove(entry);
                }
            }
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry entry in s_Invokes.ToArray())
            {
                if (entry.m_Cancelled || entry.m_DueTime > Time.time)
                {
                    continue;
                }
                if (entry.m_Owner.m_Destroyed)
                {
                    s_Invokes.Remove(entry);
                    continue;
                }
                s_Invokes.Remove(entry);
                MethodInfo method = FindMethod(entry.m_Owner.GetType(), entry.m_MethodName, 0);
                if (method == null)
                {
                    Debug.LogError("Trying to Invoke method: " + entry.m_Owner.GetType().Name + "." + entry.m_MethodName + " couldn't be called.");
                    continue;
                }
                Call(entry.m_Owner, method, null);
            }
        }
        #endregion
    }
}
