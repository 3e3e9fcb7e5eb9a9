/*
 * Stands in for Unity's Instantiate: clones a GameObject with its whole tree. Component fields are
 * copied as Unity serializes them (public and [SerializeField] fields; all fields of the engine's
 * own components), and references to objects of the original tree point into the clone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Builds the whole copied tree first, recording each original object and its copy in a map
    /// keyed by reference, and copies fields only afterwards, so a reference to any object of the
    /// tree can be swapped for its copy. Engine.Refresh runs once, after Engine.suspend has dropped
    /// back.
    /// </summary>
    internal static class Cloner
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        const int MaxDepth = 10;

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (original is ScriptableObject)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                copy.name = original.name + "(Clone)";
                CopyFields(original, copy, map, 0);
                Messages.Call(copy, "Awake");
                Messages.Call(copy, "OnEnable");
                return copy;
            }
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            GameObject clone;
            Engine.suspend++;
            try
            {
                clone = CloneTree(src, map);
                clone.name = src.name + "(Clone)";
                foreach (KeyValuePair<object, object> pair in map)
                {
                    if (pair.Key is Component c && !(c is Transform))
                    {
                        CopyFields(c, pair.Value, map, 0);
                        if (c is Behaviour b)
                        {
                            ((Behaviour)pair.Value).enabled = b.enabled;
                        }
                    }
                }
                Transform t = clone.transform;
                if (position.HasValue)
                {
                    t.SetParent(parent, false);
                    t.position = position.Value;
                    t.rotation = rotation.Value;
                }
                else if (parent == null || worldPositionStays)
                {
                    t.SetParent(parent, false);
                    t.position = src.transform.position;
                    t.rotation = src.transform.rotation;
                    Vector3 ls = src.transform.lossyScale;
                    Vector3 ps = parent == null ? Vector3.one : parent.lossyScale;
                    t.localScale = new Vector3(Div(ls.x, ps.x), Div(ls.y, ps.y), Div(ls.z, ps.z));
                }
                else
                {
                    t.SetParent(parent, false);
                }
            }
            finally
            {
                Engine.suspend--;
            }
            Engine.Refresh(clone);
            return (Object)map[original];
        }

        static float Div(float a, float b)
        {
            return b == 0f ? a : a / b;
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            GameObject g = new GameObject(src.name);
            map[src] = g;
            map[src.transform] = g.transform;
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localRotation = src.transform.localRotation;
            g.transform.localScale = src.transform.localScale;
            if (src.transform is RectTransform sr && g.transform is RectTransform gr)
            {
                gr.sizeDelta = sr.sizeDelta;
                gr.pivot = sr.pivot;
            }
            g.SetActive(src.activeSelf);
            foreach (Component c in src.components)
            {
                if (!(c is Transform))
                {
                    Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                    g.Attach(nc);
                    map[c] = nc;
                }
            }
            foreach (Transform child in src.transform.children)
            {
                CloneTree(child.gameObject, map).transform.SetParent(g.transform, false);
            }
            return g;
        }

        static bool IsEngineBase(Type t)
        {
            return t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component)
                || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject);
        }

        /// <summary>
        /// Copies the serialized fields of src into dst, which has the same type.
        /// </summary>
        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            for (Type t = src.GetType(); !IsEngineBase(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    if (!IsSerialized(f))
                    {
                        continue;
                    }
                    object value;
                    if (TryCopy(f.GetValue(src), map, depth, out value))
                    {
                        f.SetValue(dst, value);
                    }
                }
            }
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType))
            {
                return false;
            }
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true) || f.DeclaringType.Assembly == typeof(Object).Assembly;
        }

        /// <summary>
        /// The value as the clone holds it: engine objects of the cloned tree are swapped for their
        /// copies, other engine objects kept, lists, arrays and [Serializable] classes copied.
        /// False when the value is not serialized (the clone keeps its own).
        /// </summary>
        static bool TryCopy(object value, Dictionary<object, object> map, int depth, out object result)
        {
            result = value;
            // A null stays null here, while Unity's serializer has no null for a field of a
            // script's own [Serializable] class and gives the clone a new instance.
            if (value == null)
            {
                return true;
            }
            if (value is Object)
            {
                object mapped;
                if (map.TryGetValue(value, out mapped))
                {
                    result = mapped;
                }
                return true;
            }
            Type type = value.GetType();
            // Any struct is copied whole here: its non-serialized fields come along, and engine
            // objects inside it are not swapped. Unity copies only structs marked [Serializable],
            // and only their serialized fields.
            if (type.IsValueType || value is string)
            {
                return true;
            }
            if (value is Delegate)
            {
                return false;
            }
            // Arrays of arrays and lists of lists are copied here too, while Unity's serializer
            // skips such nested collections, so in Unity the clone keeps its own value.
            if (type.IsArray && type.GetArrayRank() == 1)
            {
                Array array = (Array)value;
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    object item;
                    if (!TryCopy(array.GetValue(i), map, depth, out item))
                    {
                        return false;
                    }
                    copy.SetValue(item, i);
                }
                result = copy;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object element in (IList)value)
                {
                    object item;
                    if (!TryCopy(element, map, depth, out item))
                    {
                        return false;
                    }
                    copy.Add(item);
                }
                result = copy;
                return true;
            }
            if (depth < MaxDepth && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly)
            {
                object copy = type.GetConstructor(Flags & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(type, true)
                    : RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(value, copy, map, depth + 1);
                result = copy;
                return true;
            }
            return false;
        }
    }
}
