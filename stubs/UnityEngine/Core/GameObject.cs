// Stands in for UnityEngine.GameObject: a named object holding a Transform and components, active or not.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>An object in the scene: a Transform plus components.</summary>
    public sealed class GameObject : Object
    {
        #region Fields
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_DontDestroyOnLoad;
        private Transform m_Transform;
        private string m_Tag = "Untagged";
        #endregion

        #region Constructors
        public GameObject(string name) : this(name, true) { }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        /// <summary>Creates the object with its Transform and registers it in the scene.</summary>
        internal GameObject(string name, bool register)
        {
            this.name = name;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (register)
            {
                EngineLoop.Register(this);
            }
        }
        #endregion

        #region Properties
        public GameObject gameObject
        {
            get { return this; }
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        /// <summary>Layer index (0-31); kept as state.</summary>
        public int layer { get; set; }

        /// <summary>
        /// The setter accepts any string, unlike Unity, which throws a UnityException when the tag
        /// is not defined in the project's tag list.
        /// </summary>
        public string tag
        {
            get { return m_Tag; }
            set { m_Tag = value; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        /// <summary>Active itself and every parent active.</summary>
        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || !m_ActiveSelf)
                {
                    return false;
                }
                Transform parent = m_Transform.m_Parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }
        #endregion

        #region Activation
        /// <summary>Activates or deactivates the object; OnEnable/OnDisable (and a first Awake) follow in its subtree.</summary>
        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value || m_Destroyed)
            {
                return;
            }
            Dictionary<GameObject, bool> before = EngineLoop.ActivationStates(this);
            m_ActiveSelf = value;
            EngineLoop.ApplyActivationChanges(this, before);
        }

        /// <summary>Sets the active state of this object and of every descendant.</summary>
        public void SetActiveRecursively(bool state)
        {
            Dictionary<GameObject, bool> before = EngineLoop.ActivationStates(this);
            SetActiveSelfRecursively(this, state);
            EngineLoop.ApplyActivationChanges(this, before);
        }

        private static void SetActiveSelfRecursively(GameObject go, bool state)
        {
            go.m_ActiveSelf = state;
            foreach (Transform child in go.transform.m_Children)
            {
                SetActiveSelfRecursively(child.gameObject, state);
            }
        }
        #endregion

        #region Components
        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds a component (first the ones it requires); Awake and OnEnable run at once when the object is active.</summary>
        public Component AddComponent(Type componentType)
        {
            Component component = AddComponentWithoutAwake(componentType);
            if (component != null && activeInHierarchy)
            {
                EngineLoop.AwakeAndEnable(component);
            }
            return component;
        }

        internal Component AddComponentWithoutAwake(Type componentType)
        {
            if (componentType == typeof(Transform))
            {
                return m_Transform;
            }
            if (componentType.IsAbstract || !typeof(Component).IsAssignableFrom(componentType))
            {
                Debug.LogError("AddComponent asking for invalid type " + componentType.Name);
                return null;
            }
            // Only m_Type0 of each RequireComponent is added here. Unity also adds the attribute's
            // second and third types (m_Type1, m_Type2).
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (require.m_Type0 != null && GetComponent(require.m_Type0) == null)
                {
                    AddComponent(require.m_Type0);
                }
            }
            Component component = (Component)Activator.CreateInstance(componentType, true);
            component.m_GameObject = this;
            m_Components.Add(component);
            EngineLoop.OnComponentAdded(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in m_Components)
            {
                if (component is T)
                {
                    return (T)(object)component;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in m_Components)
            {
                if (type.IsInstanceOfType(component))
                {
                    return component;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            foreach (Component component in m_Components)
            {
                if (component is T)
                {
                    result.Add((T)(object)component);
                }
            }
            return result.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        /// <summary>Depth-first search of this object and its children (active ones unless includeInactive).</summary>
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            CollectInChildren(this, includeInactive, result);
            return result.ToArray();
        }

        private static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component component in go.m_Components)
            {
                if (component is T)
                {
                    result.Add((T)(object)component);
                }
            }
            foreach (Transform child in go.transform.m_Children)
            {
                CollectInChildren(child.gameObject, includeInactive, result);
            }
        }

        /// <summary>This object's component or the nearest active parent's.</summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.m_Parent)
            {
                if (t.gameObject.activeInHierarchy)
                {
                    T found = t.gameObject.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default(T);
        }
        #endregion

        #region Tags and messages
        public bool CompareTag(string tag)
        {
            return m_Tag == tag;
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        /// <summary>Calls the named method (with the value when it takes one) on every MonoBehaviour of this object.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component component in m_Components.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null && EngineLoop.CallMethod(behaviour, methodName, value))
                {
                    received = true;
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
        #endregion

        #region Static finds
        /// <summary>An active object with this name, or the object at this path ("A/B/C").</summary>
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                bool rootOnly = name.StartsWith("/");
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (GameObject go in EngineLoop.AllGameObjects())
                {
                    if (go.name != parts[0] || !go.activeInHierarchy || (rootOnly && go.transform.m_Parent != null))
                    {
                        continue;
                    }
                    Transform found = go.transform.Find(parts[1]);
                    if (found != null && found.gameObject.activeInHierarchy)
                    {
                        return found.gameObject;
                    }
                }
                return null;
            }
            foreach (GameObject go in EngineLoop.AllGameObjects())
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        /// <summary>An active object with this tag.</summary>
        public static GameObject FindWithTag(string tag)
        {
            // A tag that is not defined matches nothing and gives null here, unlike Unity, which
            // throws a UnityException.
            foreach (GameObject go in EngineLoop.AllGameObjects())
            {
                if (go.m_Tag == tag && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }
        #endregion
    }

    /// <summary>Whether SendMessage logs an error when nothing receives it.</summary>
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }
}
