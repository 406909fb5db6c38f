// Stand-in for the Unity engine (UnityEngine): only what the game's scripts and the host use.
// Scenes are built in code: the host registers a builder per scene name; LoadScene is performed by Engine.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single = 0 }

    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static string pending, active;

        /// <summary>Raised after a scene is built and its objects got Awake/OnEnable.</summary>
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene { name = active ?? "" };

        /// <summary>
        /// Deferred as in Unity: done at the start of the next Engine.Step (or by Engine.Flush): every scene object
        /// except DontDestroyOnLoad ones is destroyed, the registered builder runs (Awake/OnEnable of what it makes are
        /// sent after it returns, in creation order), then sceneLoaded is raised and the Destroys asked for during the
        /// load are done. An unregistered name logs an error.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            if (sceneName == null || !builders.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been registered.");
                return;
            }
            pending = sceneName;
        }

        /// <summary>Stand-in only: the code that builds the scene of that name.</summary>
        public static void Register(string name, Action build) => builders[name] = build;

        internal static void RaiseLoaded()
        {
            var handlers = sceneLoaded;
            if (handlers == null) return;
            var scene = GetActiveScene();
            foreach (UnityAction<Scene, LoadSceneMode> h in handlers.GetInvocationList())
            {
                try { h(scene, LoadSceneMode.Single); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        internal static void Clear()
        {
            pending = null;
            active = null;
            sceneLoaded = null;
        }
    }
}
