// Stand-in for the Unity engine (UnityEngine.SceneManagement): loading a scene runs the builder the host registered.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        public static void Register(string sceneName, Action build) => builders[sceneName] = build;

        // At once: the roots not kept by DontDestroyOnLoad are destroyed, then the builder runs; its objects get
        // Awake and OnEnable when it returns.
        public static void LoadScene(string sceneName)
        {
            if (!builders.TryGetValue(sceneName, out Action build))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: it is not registered.");
                return;
            }
            foreach (Transform t in Engine.roots.ToArray())
            {
                if (!t.gameObject.keep)
                {
                    Engine.DestroyNow(t.gameObject);
                }
            }
            Engine.holding = true;
            try
            {
                build();
            }
            finally
            {
                Engine.holding = false;
            }
            foreach (Transform t in Engine.roots.ToArray())
            {
                Engine.Refresh(t.gameObject, true);
            }
        }
    }
}
