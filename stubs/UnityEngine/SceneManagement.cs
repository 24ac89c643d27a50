// A plain stand-in for Unity, not Unity: scene loading, with scenes built in code by the host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Only Single exists here, while Unity's LoadSceneMode also has Additive, so no scene in this
    /// stub can be loaded on top of another.
    /// </summary>
    public enum LoadSceneMode { Single }

    /// <summary>
    /// This Scene has only name and buildIndex, while Unity's Scene also offers path, isLoaded,
    /// rootCount and more.
    /// </summary>
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly List<KeyValuePair<Scene, Action>> s_Builders = new List<KeyValuePair<Scene, Action>>();
        static Scene s_Active;
        static Scene? s_Pending;
        static LoadSceneMode s_PendingMode;

        // Host side: told after each scene is built and woken.
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return s_Active; }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Queue(s_Builders.FindIndex(b => b.Key.name == sceneName), sceneName, mode); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { Queue(s_Builders.FindIndex(b => b.Key.buildIndex == sceneBuildIndex), "#" + sceneBuildIndex, mode); }

        static void Queue(int index, string asked, LoadSceneMode mode)
        {
            if (index < 0) { Debug.LogError("Scene '" + asked + "' couldn't be loaded because it has not been added to the build settings"); return; }
            s_Pending = s_Builders[index].Key;
            s_PendingMode = mode;
        }

        // Host side: a scene-building callback per name and build index.
        public static void Register(int buildIndex, string name, Action build)
        {
            s_Builders.Add(new KeyValuePair<Scene, Action>(new Scene { name = name, buildIndex = buildIndex }, build));
        }

        // Host side: loads a scene at once, as the player's first scene.
        public static void LoadSceneNow(string sceneName) { LoadScene(sceneName); LoadPending(); }

        internal static void LoadPending()
        {
            if (s_Pending == null) return;
            Scene scene = s_Pending.Value;
            s_Pending = null;
            if (s_PendingMode == LoadSceneMode.Single)
            {
                foreach (GameObject g in Engine.Live().Where(g => g.transform.parent == null && !g.m_DontDestroy).ToList())
                    Engine.DestroyNow(g);
                s_Active = scene;
            }
            Engine.Build(s_Builders.First(b => b.Key.buildIndex == scene.buildIndex).Value);
            sceneLoaded?.Invoke(scene, s_PendingMode);
        }

        internal static void Reset() { s_Pending = null; s_Active = new Scene(); }
    }
}
