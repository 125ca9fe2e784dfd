// Headless Unity engine stand-in: SceneManager and Scene over the registry of scenes built in code.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.StandIn;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public enum UnloadSceneOptions { None = 0, UnloadAllEmbeddedSceneObjects = 1 }

    public struct Scene
    {
        readonly SceneData m_Data;
        internal Scene(SceneData data) { m_Data = data; }
        internal SceneData Data { get { return m_Data; } }

        public string name { get { return m_Data == null ? null : m_Data.Name; } }
        public string path { get { return m_Data == null ? null : m_Data.Path; } }
        public int buildIndex { get { return m_Data == null ? -1 : m_Data.BuildIndex; } }
        public bool isLoaded { get { return m_Data != null && m_Data.IsLoaded; } }
        public bool IsValid() { return m_Data != null; }
        public int handle { get { return m_Data == null ? 0 : m_Data.Handle; } }
        public int rootCount { get { return m_Data == null ? 0 : m_Data.Roots.Count; } }

        public GameObject[] GetRootGameObjects()
        {
            return m_Data == null ? new GameObject[0] : m_Data.Roots.ToArray();
        }

        public static bool operator ==(Scene a, Scene b) { return a.m_Data == b.m_Data; }
        public static bool operator !=(Scene a, Scene b) { return a.m_Data != b.m_Data; }
        public override bool Equals(object other) { return other is Scene && ((Scene)other).m_Data == m_Data; }
        public override int GetHashCode() { return m_Data == null ? 0 : m_Data.Handle; }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        internal static void RaiseLoaded(Scene s, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single) Time.LevelLoaded();
            UnityAction<Scene, LoadSceneMode> h = sceneLoaded;
            if (h != null) h(s, mode);
        }

        internal static void RaiseUnloaded(Scene s)
        {
            UnityAction<Scene> h = sceneUnloaded;
            if (h != null) h(s);
        }

        internal static void ResetEvents()
        {
            sceneLoaded = null;
            sceneUnloaded = null;
            activeSceneChanged = null;
        }

        public static int sceneCount { get { return SceneRegistry.s_Loaded.Count; } }
        public static int sceneCountInBuildSettings { get { return SceneRegistry.Registered.Count; } }

        public static Scene GetActiveScene() { return new Scene(SceneRegistry.s_Active); }

        public static bool SetActiveScene(Scene scene)
        {
            if (scene.Data == null || !scene.Data.IsLoaded) return false;
            Scene old = GetActiveScene();
            SceneRegistry.s_Active = scene.Data;
            if (activeSceneChanged != null) activeSceneChanged(old, scene);
            return true;
        }

        public static Scene GetSceneAt(int index) { return new Scene(SceneRegistry.s_Loaded[index]); }

        public static Scene GetSceneByName(string name)
        {
            foreach (SceneData s in SceneRegistry.s_Loaded)
                if (string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase) || s.Path == name) return new Scene(s);
            return new Scene(null);
        }

        public static Scene GetSceneByPath(string path) { return GetSceneByName(path); }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Queue(sceneName, mode);
        }

        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            LoadScene(SceneRegistry.NameAt(sceneBuildIndex), mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            return Queue(sceneName, mode);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(SceneRegistry.NameAt(sceneBuildIndex), LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) { return LoadSceneAsync(SceneRegistry.NameAt(sceneBuildIndex), mode); }

        static AsyncOperation Queue(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            Runtime.QueueSceneOp(new Runtime.SceneOp { Load = true, Name = sceneName, Mode = mode, Operation = op });
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) { return UnloadSceneAsync(GetSceneByName(SceneRegistry.NameOf(sceneName))); }
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) { return UnloadSceneAsync(SceneRegistry.NameAt(sceneBuildIndex)); }

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            AsyncOperation op = new AsyncOperation();
            Runtime.QueueSceneOp(new Runtime.SceneOp { Load = false, Scene = scene.Data, Operation = op });
            return op;
        }

        /// <summary>
        /// The stub always returns true after queuing the unload, even when no such scene exists;
        /// in Unity the result says whether the scene was unloaded.
        /// </summary>
        [Obsolete] public static bool UnloadScene(string sceneName) { UnloadSceneAsync(sceneName); return true; }
    }
}
