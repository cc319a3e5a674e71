// Stands in for UnityEngine.Object: the base of every engine object, with the engine's "fake null" (a destroyed object
// equals null), Instantiate (deep copy of a GameObject tree), Destroy / DestroyImmediate and the scene-wide finds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Base class of all objects the engine knows.</summary>
    public class Object
    {
        #region Fields
        private static int s_NextInstanceId = 1;

        private string m_Name = string.Empty;
        private int m_InstanceId;
        internal bool m_Destroyed;
        #endregion

        #region Constructors
        public Object()
        {
            m_InstanceId = s_NextInstanceId++;
        }
        #endregion

        #region Properties
        /// <summary>Name of the object (a component shares its GameObject's name).</summary>
        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }
        #endregion

        #region Methods
        public int GetInstanceID()
        {
            return m_InstanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            Object otherObject = other as Object;
            if (otherObject == null && other != null && !(other is Object))
            {
                return false;
            }
            return CompareBaseObjects(this, otherObject);
        }

        public override int GetHashCode()
        {
            return m_InstanceId;
        }

        /// <summary>A copy of this asset for Instantiate: field by field, arrays of values copied (pixels, vertices).</summary>
        internal virtual Object CloneAsset()
        {
            Object copy = (Object)MemberwiseClone();
            copy.m_InstanceId = s_NextInstanceId++;
            copy.m_Destroyed = false;
            ObjectCopier.CopyValueArrays(copy);
            return copy;
        }
        #endregion

        #region Operators
        private static bool IsNullOrDestroyed(Object obj)
        {
            return ReferenceEquals(obj, null) || obj.m_Destroyed;
        }

        private static bool CompareBaseObjects(Object lhs, Object rhs)
        {
            bool lhsNull = IsNullOrDestroyed(lhs);
            bool rhsNull = IsNullOrDestroyed(rhs);
            if (lhsNull || rhsNull)
            {
                return lhsNull && rhsNull;
            }
            return ReferenceEquals(lhs, rhs);
        }

        public static bool operator ==(Object x, Object y)
        {
            return CompareBaseObjects(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !CompareBaseObjects(x, y);
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNullOrDestroyed(exists);
        }
        #endregion

        #region Instantiate
        public static Object Instantiate(Object original)
        {
            return ObjectCopier.Instantiate(original, null);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return ObjectCopier.Instantiate(original, parent);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, parent);
        }
        #endregion

        #region Destroy
        /// <summary>Destroys the object at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (IsNullOrDestroyed(obj))
            {
                return;
            }
            EngineLoop.QueueDestroy(obj);
        }

        /// <summary>Destroys the object at once.</summary>
        public static void DestroyImmediate(Object obj)
        {
            if (IsNullOrDestroyed(obj))
            {
                return;
            }
            EngineLoop.DestroyNow(obj);
        }

        /// <summary>Keeps the object's root GameObject alive through SceneManager.LoadScene.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component)
            {
                go = ((Component)target).gameObject;
            }
            if (go == null)
            {
                return;
            }
            // For a child GameObject, or a component on one, this stub marks the whole root to be
            // kept. Unity acts only on a root GameObject or a component on one; for any other it
            // logs a warning and keeps nothing.
            go.transform.root.gameObject.m_DontDestroyOnLoad = true;
        }
        #endregion

        #region Find

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return (T[])FindObjectsOfType(typeof(T));
        }

        /// <summary>Every live, active object of the type (components on active GameObjects, or the GameObjects).</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in EngineLoop.AllGameObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    found.Add(go);
                }
                foreach (Component component in go.m_Components)
                {
                    if (type.IsInstanceOfType(component))
                    {
                        found.Add(component);
                    }
                }
            }
            Array result = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++)
            {
                result.SetValue(found[i], i);
            }
            return (Object[])result;
        }
        #endregion
    }
}
