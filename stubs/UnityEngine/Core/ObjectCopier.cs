// Object.Instantiate's copying: a GameObject tree with its components, fields copied as the engine's serializer copies
// them (references into the copied tree point at the copies), or a plain copy of an asset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Copies objects for Object.Instantiate.</summary>
    internal static class ObjectCopier
    {
        #region Fields
        private const int MAX_DEPTH = 10;
        private const BindingFlags FIELD_FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        #endregion

        #region Instantiate
        /// <summary>
        /// Copies the original (a GameObject, a component's GameObject, or an asset). A copy under a parent keeps the
        /// original's local pose; one without takes the original's world pose.
        /// </summary>
        internal static Object Instantiate(Object original, Transform parent)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject;
            if (source == null && original is Component)
            {
                source = ((Component)original).gameObject;
            }
            if (source == null)
            {
                // Every field of a copied asset is kept, whether serialized or not, and only the
                // arrays and lists its fields hold get copies of their own. Unity's Instantiate
                // copies such an object through its serializer, so the fields it does not
                // serialize start from their defaults.
                Object copy = original.CloneAsset();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<object, object> copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CopyTree(source, copies);
            clone.name = source.name + "(Clone)";
            List<object> sources = new List<object>(copies.Keys);
            foreach (object copied in sources)
            {
                if (copied is Component && !(copied is Transform))
                {
                    // OnBeforeSerialize is never called on the original, and OnAfterDeserialize is
                    // never called on a copied component itself; only nested serializable values
                    // are told, in CopyValue. Unity's Instantiate calls both on components and on
                    // serializable values that implement ISerializationCallbackReceiver.
                    CopyComponent((Component)copied, (Component)copies[copied], copies);
                }
            }

            Transform cloneTransform = clone.transform;
            Transform sourceTransform = source.transform;
            if (parent != null)
            {
                cloneTransform.m_Parent = parent;
                parent.m_Children.Add(cloneTransform);
            }
            else
            {
                cloneTransform.position = sourceTransform.position;
                cloneTransform.rotation = sourceTransform.rotation;
            }

            if (clone.activeInHierarchy)
            {
                foreach (GameObject go in EngineLoop.Subtree(clone))
                {
                    if (!go.activeInHierarchy)
                    {
                        continue;
                    }
                    foreach (Component component in go.m_Components.ToArray())
                    {
                        EngineLoop.AwakeAndEnable(component);
                    }
                }
            }
            return original is Component ? (Object)copies[original] : clone;
        }

        /// <summary>New GameObjects and components mirroring the source tree (no life-cycle calls yet).</summary>
        private static GameObject CopyTree(GameObject source, Dictionary<object, object> copies)
        {
            GameObject go = new GameObject(source.name, true);
            go.m_ActiveSelf = source.m_ActiveSelf;
            go.layer = source.layer;
            go.tag = source.tag;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            copies[source] = go;
            copies[source.transform] = go.transform;
            foreach (Component component in source.m_Components)
            {
                if (component is Transform)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.m_GameObject = go;
                go.m_Components.Add(copy);
                EngineLoop.OnComponentAdded(copy);
                copies[component] = copy;
            }
            foreach (Transform child in source.transform.m_Children)
            {
                GameObject childCopy = CopyTree(child.gameObject, copies);
                childCopy.transform.m_Parent = go.transform;
                go.transform.m_Children.Add(childCopy.transform);
            }
            return go;
        }
        #endregion

        #region Fields copy
        /// <summary>Engine components copy their whole state; scripts their serialized fields.</summary>
        private static void CopyComponent(Component source, Component copy, Dictionary<object, object> copies)
        {
            Behaviour behaviour = source as Behaviour;
            if (behaviour != null)
            {
                ((Behaviour)copy).m_Enabled = behaviour.m_Enabled;
            }
            for (Type type = source.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
            {
                bool engineType = IsEngineType(type);
                foreach (FieldInfo field in type.GetFields(FIELD_FLAGS))
                {
                    if (engineType)
                    {
                        field.SetValue(copy, CopyValue(field.GetValue(source), copies, true, 0));
                    }
                    else if (IsSerialized(field))
                    {
                        field.SetValue(copy, CopyValue(field.GetValue(source), copies, false, 0));
                    }
                }
            }
        }

        private static bool IsEngineType(Type type)
        {
            return type.Assembly == typeof(Object).Assembly && type.Namespace != null && type.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal);
        }

        /// <summary>A field the engine's serializer keeps: public or [SerializeField], not static/readonly/[NonSerialized], of a serializable type.</summary>
        private static bool IsSerialized(FieldInfo field)
        {
            if (field.IsStatic || field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsLiteral)
            {
                return false;
            }
            if (!field.IsPublic && !field.IsDefined(typeof(SerializeField), false))
            {
                return false;
            }
            return IsSerializableType(field.FieldType, true);
        }

        private static bool IsSerializableType(Type type, bool allowCollection)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }
            if (type.IsArray)
            {
                return allowCollection && type.GetArrayRank() == 1 && IsSerializableType(type.GetElementType(), false);
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return allowCollection && IsSerializableType(type.GetGenericArguments()[0], false);
            }
            if (typeof(Delegate).IsAssignableFrom(type) || type.IsInterface || type.IsAbstract || type.IsGenericType)
            {
                return false;
            }
            return IsEngineType(type) && type.IsValueType || type.IsDefined(typeof(SerializableAttribute), false);
        }

        /// <summary>
        /// A copy of a field value: engine objects remapped into the copied tree, collections and serializable classes copied
        /// deep; a copied serializable value is then told it was deserialized.
        /// </summary>
        private static object CopyValue(object value, Dictionary<object, object> copies, bool engineState, int depth)
        {
            if (value == null)
            {
                return null;
            }
            object known;
            if (copies.TryGetValue(value, out known))
            {
                return known;
            }
            if (value is Object || value is Delegate)
            {
                return value;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || depth > MAX_DEPTH)
            {
                return value;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array arrayCopy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    arrayCopy.SetValue(CopyValue(array.GetValue(i), copies, engineState, depth + 1), i);
                }
                return arrayCopy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)value;
                IList listCopy = (IList)Activator.CreateInstance(type);
                foreach (object item in list)
                {
                    listCopy.Add(CopyValue(item, copies, engineState, depth + 1));
                }
                return listCopy;
            }
            if (engineState && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                IDictionary dictionary = (IDictionary)value;
                IDictionary dictionaryCopy = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry entry in dictionary)
                {
                    dictionaryCopy.Add(CopyValue(entry.Key, copies, true, depth + 1), CopyValue(entry.Value, copies, true, depth + 1));
                }
                return dictionaryCopy;
            }
            if (engineState && IsEngineType(type) && !type.IsValueType)
            {
                return CopyEngineState(value, copies, depth);
            }
            if (IsEngineType(type) || !type.IsDefined(typeof(SerializableAttribute), false))
            {
                return value;
            }
            object objectCopy = type.IsValueType ? Activator.CreateInstance(type) : CreateSerializable(type);
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(FIELD_FLAGS))
                {
                    if (IsSerialized(field))
                    {
                        field.SetValue(objectCopy, CopyValue(field.GetValue(value), copies, false, depth + 1));
                    }
                    else if (type.IsValueType)
                    {
                        field.SetValue(objectCopy, field.GetValue(value));
                    }
                }
            }
            if (objectCopy is ISerializationCallbackReceiver)
            {
                ((ISerializationCallbackReceiver)objectCopy).OnAfterDeserialize();
            }
            return objectCopy;
        }

        /// <summary>A copy of an engine component's inner state object (e.g. a playing animation state), references remapped.</summary>
        private static object CopyEngineState(object value, Dictionary<object, object> copies, int depth)
        {
            object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(value.GetType());
            copies[value] = copy;
            for (Type t = value.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(FIELD_FLAGS))
                {
                    field.SetValue(copy, CopyValue(field.GetValue(value), copies, true, depth + 1));
                }
            }
            return copy;
        }

        private static object CreateSerializable(Type type)
        {
            ConstructorInfo constructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return constructor != null ? constructor.Invoke(null) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
        }

        /// <summary>After a field-by-field clone of an asset: its arrays and lists get their own copies (pixels, vertices).</summary>
        internal static void CopyValueArrays(Object copy)
        {
            for (Type type = copy.GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(FIELD_FLAGS))
                {
                    object value = field.GetValue(copy);
                    if (value is Array)
                    {
                        field.SetValue(copy, ((Array)value).Clone());
                    }
                    else if (value != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
                    {
                        field.SetValue(copy, Activator.CreateInstance(value.GetType(), value));
                    }
                }
            }
        }
        #endregion
    }
}
