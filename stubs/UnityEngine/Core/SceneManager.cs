/*
 * Stands in for UnityEngine.SceneManagement: scenes are registered by the host as code that
 * builds them. LoadScene takes effect at the end of the frame: the current scene's objects are
 * destroyed (DontDestroyOnLoad ones stay), the new scene is built without messages, then its
 * objects get Awake and OnEnable, and Start before their first Update.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal int handle;

        public string name { get; internal set; }
        public int buildIndex { get; internal set; }

        public bool IsValid()
        {
            return handle > 0;
        }
    }

    public static class SceneManager
    {
        internal const int DontDestroyHandle = -1;

        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static Scene active = new Scene { handle = 0, name = "", buildIndex = -1 };
        static int nextHandle = 1;
        static int pendingIndex = -1;
        static List<AsyncOperation> pendingOps = new List<AsyncOperation>();

        internal static int ActiveHandle
        {
            get { return active.handle; }
        }

        /// <summary>
        /// Registers a scene under a name; its build index is the registration order. build()
        /// creates the scene's GameObjects.
        /// </summary>
        public static void RegisterScene(string name, Action build)
        {
            scenes.RemoveAll(s => s.name == name);
            scenes.Add((name, build));
        }

        public static Scene GetActiveScene()
        {
            return active;
        }

        internal static Scene ByHandle(int handle)
        {
            if (handle == active.handle)
            {
                return active;
            }
            if (handle == DontDestroyHandle)
            {
                return new Scene { handle = handle, name = "DontDestroyOnLoad", buildIndex = -1 };
            }
            return new Scene { handle = handle, name = "", buildIndex = -1 };
        }

        public static void LoadScene(string sceneName)
        {
            Request(scenes.FindIndex(s => s.name == sceneName), sceneName);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Request(sceneBuildIndex < scenes.Count ? sceneBuildIndex : -1, sceneBuildIndex.ToString());
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return Request(scenes.FindIndex(s => s.name == sceneName), sceneName);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return Request(sceneBuildIndex < scenes.Count ? sceneBuildIndex : -1, sceneBuildIndex.ToString());
        }

        static AsyncOperation Request(int index, string what)
        {
            if (index < 0)
            {
                Debug.LogError("Scene '" + what + "' couldn't be loaded because it has not been registered.");
                return null;
            }
            pendingIndex = index;
            AsyncOperation op = new AsyncOperation();
            pendingOps.Add(op);
            return op;
        }

        /// <summary>
        /// Called by the engine at the end of a frame.
        /// </summary>
        internal static void ProcessPendingLoad()
        {
            if (pendingIndex < 0)
            {
                return;
            }
            var scene = scenes[pendingIndex];
            List<AsyncOperation> ops = pendingOps;
            pendingIndex = -1;
            pendingOps = new List<AsyncOperation>();

            foreach (GameObject root in Engine.Roots())
            {
                if (root.sceneHandle != DontDestroyHandle)
                {
                    Engine.DestroyNow(root);
                }
            }
            active = new Scene { handle = nextHandle++, name = scene.name, buildIndex = scenes.IndexOf(scene) };
            Debug.Log("Scene loaded: " + scene.name);
            Engine.Build(scene.build);
            foreach (AsyncOperation op in ops)
            {
                op.Complete();
            }
        }

        internal static void Reset()
        {
            active = new Scene { handle = 0, name = "", buildIndex = -1 };
            pendingIndex = -1;
            pendingOps = new List<AsyncOperation>();
        }
    }
}
