// Headless engine stand-in (not Unity): scene loading. Scene files are not written: the host's scene table builds
// each scene's root objects (Engine.SceneBuilder). A load takes effect at the end of the frame, as in Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Headless;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public partial struct Scene
    {
        internal string m_name; internal int m_index;
        public string name => m_name;
        public int buildIndex => m_index;
        public bool isLoaded => m_name != null;
        public bool IsValid() => m_name != null;
        public GameObject[] GetRootGameObjects() => Engine.Roots().Where(g => !g.m_dontDestroy).ToArray();
    }

    public static partial class SceneManager
    {
        /// <summary>Scene names in build order (set by the host).</summary>
        public static readonly List<string> BuildOrder = new List<string>();
        static Scene s_active;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;
        /// <summary>
        /// The count is fixed at 1 in this stub, unlike Unity, where it is the number of scenes
        /// currently loaded and can be higher after additive loads.
        /// </summary>
        public static int sceneCount => 1;
        public static int sceneCountInBuildSettings => BuildOrder.Count;

        internal static void Reset() { s_active = default; sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null; }
        internal static void SetActive(string name)
        {
            var old = s_active;
            if (old.IsValid()) sceneUnloaded?.Invoke(old);
            s_active = new Scene { m_name = name, m_index = BuildOrder.IndexOf(name) };
            activeSceneChanged?.Invoke(old, s_active);
        }
        internal static void RaiseLoaded() => sceneLoaded?.Invoke(s_active, LoadSceneMode.Single);

        public static Scene GetActiveScene() => s_active;
        public static Scene GetSceneByName(string name) => s_active.name == name ? s_active : default;
        public static void LoadScene(string name) => Engine.RequestScene(name);
        /// <summary>
        /// The mode is ignored in this stub, so an Additive load replaces the active scene as
        /// Single does, unlike Unity, which keeps the scenes already loaded.
        /// </summary>
        public static void LoadScene(string name, LoadSceneMode mode) => Engine.RequestScene(name);
        public static void LoadScene(int index) => Engine.RequestScene(BuildOrder[index]);
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Engine.RequestScene(name);
            var loadedAt = Engine.Frame;
            return new AsyncOperation { m_done = () => Engine.Frame > loadedAt && s_active.name == name };
        }
        public static AsyncOperation LoadSceneAsync(int index) => LoadSceneAsync(BuildOrder[index]);
    }
}
