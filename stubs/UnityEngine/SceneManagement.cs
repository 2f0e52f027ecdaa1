// Stand-in for the Unity engine's scene management (UnityEngine.SceneManagement): one active scene built from a view.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        /// <summary>
        /// Always true here, unlike Unity, where an unloaded or default Scene gives false.
        /// </summary>
        public bool isLoaded => true;
        public bool IsValid() => name != null;
        public GameObject[] GetRootGameObjects() => SceneManager.AllRoots().Where(g => !g.m_DontDestroy).ToArray();
    }

    public static class SceneManager
    {
        static readonly List<GameObject> s_Roots = new List<GameObject>();
        static Scene s_Active = new Scene { name = string.Empty, buildIndex = 0 };

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        internal static void AddRoot(GameObject go)
        {
            if (!s_Roots.Contains(go)) s_Roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go) => s_Roots.Remove(go);
        internal static int RootIndex(GameObject go) => s_Roots.IndexOf(go);
        internal static IEnumerable<GameObject> AllRoots() => s_Roots.Where(g => !g.m_Destroyed).ToArray();

        internal static void Clear()
        {
            s_Roots.Clear();
            s_Active = new Scene { name = string.Empty };
        }

        /// <summary>
        /// Fixed at one, unlike Unity, which counts every loaded scene.
        /// </summary>
        public static int sceneCount => 1;
        public static Scene GetActiveScene() => s_Active;

        // Replaces the scene's objects (all but those kept by DontDestroyOnLoad) with the view "Scenes/<name>":
        // each child of that view becomes a root object of the scene.
        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            string path = "Scenes/" + sceneName;
            if (!Resources.HasView(path))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the views.");
                return;
            }
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject root in AllRoots())
                {
                    if (!root.m_DontDestroy) Engine.DestroyNow(root);
                }
            }
            // Even in Additive mode the new scene becomes active here, unlike Unity; buildIndex
            // stays 0.
            s_Active = new Scene { name = sceneName };
            Time.timeSinceLevelLoad = 0f;
            GameObject holder = Views.Build(path, ViewsEntry(path), false);
            var roots = new List<GameObject>();
            foreach (Transform child in holder.transform.m_Children.ToArray())
            {
                child.m_Parent = null;
                AddRoot(child.gameObject);
                roots.Add(child.gameObject);
            }
            holder.transform.m_Children.Clear();
            holder.m_Destroyed = true;
            foreach (GameObject root in roots) Engine.Register(root);
            sceneLoaded?.Invoke(s_Active, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            // The scene loads at once, before this returns, unlike Unity's asynchronous load.
            LoadScene(sceneName);
            return new AsyncOperation();
        }

        static System.Text.Json.JsonElement ViewsEntry(string path)
        {
            Resources.TryGetView(path, out System.Text.Json.JsonElement e);
            return e;
        }
    }
}
