/*
 * Stands in for Unity's script messages: methods such as Awake, OnEnable or Update are found by
 * name on the script's class and its bases, private ones included, and called with exceptions
 * logged instead of thrown, as Unity does.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        static bool IsEngineBase(Type t)
        {
            return t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component)
                || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject);
        }

        /// <summary>
        /// The most derived method with that name taking argc arguments, or taking none.
        /// </summary>
        internal static MethodInfo Find(Type type, string name, int argc)
        {
            MethodInfo found;
            if (cache.TryGetValue((type, name, argc), out found))
            {
                return found;
            }
            MethodInfo noArgs = null;
            for (Type t = type; !IsEngineBase(t) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    int n = m.GetParameters().Length;
                    if (n == argc)
                    {
                        found = m;
                        break;
                    }
                    if (n == 0 && noArgs == null)
                    {
                        noArgs = m;
                    }
                }
            }
            if (found == null)
            {
                found = noArgs;
            }
            cache[(type, name, argc)] = found;
            return found;
        }

        /// <summary>
        /// Calls the message if the target's class has it. A message returning IEnumerator (such
        /// as IEnumerator Start) runs as a coroutine.
        /// </summary>
        internal static void Call(object target, string name, params object[] args)
        {
            MethodInfo m = Find(target.GetType(), name, args.Length);
            if (m == null)
            {
                return;
            }
            try
            {
                object result = m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
                if (result is IEnumerator routine && target is MonoBehaviour mb)
                {
                    mb.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
