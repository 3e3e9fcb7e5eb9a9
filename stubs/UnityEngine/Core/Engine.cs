/*
 * Stands in for the Unity player loop. The host and tests drive it: Step runs one frame (Start,
 * Update, Invoke, coroutines, LateUpdate, then the frame's destroys and scene load), Run steps for
 * a while, Reset clears everything. It also keeps every GameObject and runs the activation
 * messages (Awake, OnEnable, OnDisable, OnDestroy) as objects change.
 */
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class Engine
    {
        internal static double clock;
        internal static float deltaTime;
        internal static int frameCount;
        // Above 0 while a scene is being built or a clone made: no messages are sent then.
        internal static int suspend;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Behaviour> pendingStarts = new List<Behaviour>();
        static readonly List<(Object target, double due)> destroys = new List<(Object, double)>();
        static readonly List<(MonoBehaviour target, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();

        /// <summary>
        /// Runs one frame of deltaTime seconds.
        /// </summary>
        public static void Step(float deltaTime)
        {
            frameCount++;
            Engine.deltaTime = deltaTime;
            clock += deltaTime;

            RunStarts();
            CallAll("Update");
            RunInvokes();
            Coroutines.Step();
            CallAll("LateUpdate");

            foreach (var d in destroys.ToArray())
            {
                if (d.due <= clock + 1e-9)
                {
                    destroys.Remove(d);
                    DestroyNow(d.target);
                }
            }
            SceneManager.ProcessPendingLoad();
        }

        /// <summary>
        /// Steps frames of deltaTime until that many seconds of engine time have passed.
        /// </summary>
        public static void Run(float seconds, float deltaTime = 1f / 60f)
        {
            double end = clock + seconds;
            while (clock < end - 1e-6)
            {
                Step(deltaTime);
            }
        }

        /// <summary>
        /// Destroys every object (DontDestroyOnLoad ones too), drops pending work and sets the clock
        /// back to 0. Registered scenes are kept.
        /// </summary>
        public static void Reset()
        {
            suspend = 0;
            foreach (GameObject root in Roots())
            {
                DestroyNow(root);
            }
            // Objects made while the others were destroyed go too.
            foreach (GameObject go in objects)
            {
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
                go.destroyed = true;
            }
            objects.Clear();
            pendingStarts.Clear();
            destroys.Clear();
            invokes.Clear();
            Coroutines.Clear();
            clock = 0;
            deltaTime = 0f;
            frameCount = 0;
            SceneManager.Reset();
        }

        /// <summary>
        /// Calls a message by name on every script of every active object.
        /// </summary>
        public static void SendMessageToAll(string method, params object[] args)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components.ToArray())
                {
                    if (c is Behaviour b && b.awoken && !b.destroyed)
                    {
                        Messages.Call(b, method, args);
                    }
                }
            }
        }

        /// <summary>
        /// Root objects, in the order they were created.
        /// </summary>
        public static IEnumerable<GameObject> Roots()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in objects)
            {
                if (!go.destroyed && go.transform.parent == null)
                {
                    roots.Add(go);
                }
            }
            return roots;
        }

        /// <summary>
        /// The names from the root down to the object, joined by '/'.
        /// </summary>
        public static string Path(GameObject go)
        {
            string path = go.name;
            for (Transform t = go.transform.parent; t != null; t = t.parent)
            {
                path = t.name + "/" + path;
            }
            return path;
        }

        /// <summary>
        /// The first active object, in hierarchy order, named nameOrPath or whose path ends with
        /// it; null if there is none.
        /// </summary>
        public static GameObject Find(string nameOrPath)
        {
            foreach (GameObject root in Roots())
            {
                GameObject found = Find(root, nameOrPath);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        static GameObject Find(GameObject go, string nameOrPath)
        {
            if (!go.activeInHierarchy)
            {
                return null;
            }
            string path = Path(go);
            if (go.name == nameOrPath || path == nameOrPath || path.EndsWith("/" + nameOrPath))
            {
                return go;
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                GameObject found = Find(child.gameObject, nameOrPath);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        /// <summary>
        /// Builds a scene without sending messages, then wakes every object that is active.
        /// </summary>
        internal static void Build(Action build)
        {
            suspend++;
            try
            {
                build();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                suspend--;
            }
            foreach (GameObject root in Roots())
            {
                Refresh(root);
            }
        }

        /// <summary>
        /// Brings the behaviours of an object and its children in line with their active state.
        /// </summary>
        internal static void Refresh(GameObject go)
        {
            if (suspend > 0 || go.destroyed)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                Sync(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Refresh(child.gameObject);
            }
        }

        /// <summary>
        /// Awake the first time the object is active; OnEnable when it becomes active and enabled,
        /// OnDisable when it stops being so. Coroutines stop with the object's activity.
        /// </summary>
        internal static void Sync(Component c)
        {
            Behaviour b = c as Behaviour;
            if (suspend > 0 || b == null || b.destroyed)
            {
                return;
            }
            GameObject go = b.gameObject;
            if (!b.awoken && go.activeInHierarchy)
            {
                b.awoken = true;
                Messages.Call(b, "Awake");
            }
            bool want = !b.destroyed && b.awoken && b.enabled && go.activeInHierarchy;
            if (want && !b.live)
            {
                b.live = true;
                if (!b.started && !pendingStarts.Contains(b))
                {
                    pendingStarts.Add(b);
                }
                Messages.Call(b, "OnEnable");
            }
            else if (!want && b.live)
            {
                b.live = false;
                Messages.Call(b, "OnDisable");
            }
            if (!go.activeInHierarchy && b is MonoBehaviour mb)
            {
                Coroutines.StopAll(mb);
            }
        }

        static void RunStarts()
        {
            while (pendingStarts.Count > 0)
            {
                Behaviour[] list = pendingStarts.ToArray();
                pendingStarts.Clear();
                foreach (Behaviour b in list)
                {
                    if (b.live && !b.started && !b.destroyed)
                    {
                        b.started = true;
                        Messages.Call(b, "Start");
                    }
                }
            }
        }

        static void CallAll(string message)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components.ToArray())
                {
                    if (c is Behaviour b && b.live && b.started && !b.destroyed)
                    {
                        Messages.Call(b, message);
                    }
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time)
        {
            invokes.Add((target, method, clock + time));
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            invokes.RemoveAll(i => ReferenceEquals(i.target, target) && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            return invokes.Exists(i => ReferenceEquals(i.target, target) && i.method == method);
        }

        static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (i.due <= clock + 1e-9 && invokes.Remove(i) && !i.target.destroyed)
                {
                    Messages.Call(i.target, i.method);
                }
            }
        }

        internal static void ScheduleDestroy(Object target, float t)
        {
            destroys.Add((target, clock + t));
        }

        /// <summary>
        /// Destroys at once: OnDisable on the live behaviours, OnDestroy on the awoken ones, then
        /// the objects compare equal to null.
        /// </summary>
        internal static void DestroyNow(Object target)
        {
            if (target == null)
            {
                return;
            }
            if (target is GameObject go)
            {
                List<GameObject> tree = new List<GameObject>();
                Collect(go, tree);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        if (c is Behaviour b && b.live)
                        {
                            b.live = false;
                            Messages.Call(b, "OnDisable");
                        }
                    }
                }
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        Release(c);
                    }
                }
                go.transform.DetachNoRefresh();
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components)
                    {
                        c.destroyed = true;
                    }
                    g.destroyed = true;
                    objects.Remove(g);
                }
            }
            else if (target is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (target is Component comp)
            {
                if (comp is Behaviour b && b.live)
                {
                    b.live = false;
                    Messages.Call(b, "OnDisable");
                }
                Release(comp);
                comp.gameObject.components.Remove(comp);
                comp.destroyed = true;
            }
            else
            {
                target.destroyed = true;
            }
        }

        static void Collect(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.transform.children)
            {
                Collect(child.gameObject, tree);
            }
        }

        static void Release(Component c)
        {
            if (c is Behaviour b && b.awoken)
            {
                Messages.Call(b, "OnDestroy");
            }
            if (c is MonoBehaviour mb)
            {
                Coroutines.StopAll(mb);
                CancelInvoke(mb, null);
            }
        }

        /// <summary>
        /// Active objects and their components of the given type, in creation order.
        /// </summary>
        internal static IEnumerable<Object> FindAll(Type type)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                }
                foreach (Component c in go.components.ToArray())
                {
                    if (type.IsInstanceOfType(c))
                    {
                        yield return c;
                    }
                }
            }
        }
    }
}
