// Stand-in for Unity's SceneManager (UnityEngine.SceneManagement): loads a scene at the end of the
// frame by running the builder the host registered under its name.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement {
    public struct Scene {
        public string name { get; internal set; }
    }

    public static class SceneManager {
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static string pending;
        private static string active = "";

        /// <summary>Host-facing: the builder that makes the scene's objects.</summary>
        public static void RegisterScene(string name, Action builder) {
            builders[name] = builder;
        }

        /// <summary>At the end of this frame: destroys the scene's objects and builds the named scene.</summary>
        public static void LoadScene(string sceneName) {
            if (!builders.ContainsKey(sceneName)) {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been registered.");
                return;
            }
            pending = sceneName;
        }

        public static Scene GetActiveScene() {
            return new Scene { name = active };
        }

        internal static void LoadPending() {
            string name = pending;
            if (name == null) {
                return;
            }
            pending = null;
            Engine.DestroyRoots(false);
            active = name;
            Engine.Guard(() => Engine.Build(builders[name]));
            Debug.Log("[Scene] Loaded " + name);
        }

        internal static void Clear() {
            pending = null;
            active = "";
        }
    }
}
