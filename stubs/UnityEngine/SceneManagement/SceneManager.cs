// Stand-in for the engine's SceneManager. Scene data is not rebuilt: the host registers a builder for each
// scene name (SceneManager.RegisterScene, stand-in only), which creates that scene's objects. LoadScene
// destroys every object not kept by DontDestroyOnLoad, makes the scene active, runs its builder, then raises
// sceneLoaded; LoadSceneAsync does the same at the end of the frame.
using System;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
        public float progress { get { return isDone ? 1f : 0f; } }
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool isLoaded { get { return name != null; } }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<string> buildOrder = new List<string>();
        static Scene active = new Scene { name = "", buildIndex = -1 };
        static (string name, AsyncOperation op)? pending;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Stand-in only: the host's replacement for the scene file named `name`.</summary>
        public static void RegisterScene(string name, Action build)
        {
            if (!builders.ContainsKey(name)) buildOrder.Add(name);
            builders[name] = build;
        }

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (!builders.TryGetValue(sceneName, out Action build))
                throw new ArgumentException("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
            if (mode == LoadSceneMode.Single) Loop.DestroySceneObjects();
            active = new Scene { name = sceneName, buildIndex = buildOrder.IndexOf(sceneName) };
            build();
            sceneLoaded?.Invoke(active, mode);
        }
        public static void LoadScene(int buildIndex) { LoadScene(buildOrder[buildIndex]); }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            pending = (sceneName, op);
            return op;
        }

        internal static void ProcessPending()
        {
            if (pending == null) return;
            var p = pending.Value;
            pending = null;
            LoadScene(p.name);
            p.op.isDone = true;
        }

        internal static void Reset()
        {
            sceneLoaded = null;
            pending = null;
            builders.Clear();
            buildOrder.Clear();
            active = new Scene { name = "", buildIndex = -1 };
        }
    }
}
