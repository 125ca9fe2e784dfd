// Headless Unity engine stand-in: the loaded scenes, their root objects and the registry of scenes built in code.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine.StandIn
{
    /// <summary>One loaded (or loading) scene.</summary>
    public sealed class SceneData
    {
        static int s_NextHandle;
        public readonly int Handle = ++s_NextHandle;
        public string Name;
        public string Path;
        public int BuildIndex = -1;
        public bool IsLoaded;
        public readonly List<GameObject> Roots = new List<GameObject>();
    }

    /// <summary>
    /// Scenes that a start program or a game's scene start registers by name; SceneManager.LoadScene builds
    /// them by calling the registered builder, which creates the scene's objects in code.
    /// </summary>
    public static class SceneRegistry
    {
        static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
        static readonly List<string> s_Order = new List<string>();
        internal static readonly List<SceneData> s_Loaded = new List<SceneData>();
        internal static SceneData s_Active;
        internal static SceneData s_Building;
        static SceneData s_DontDestroy;
        internal static readonly List<Component> s_Components = new List<Component>();

        /// <summary>Registers a scene built in code; its path is "Assets/Scenes/NAME.unity".</summary>
        public static void Register(string name, Action build)
        {
            if (!s_Builders.ContainsKey(name)) s_Order.Add(name);
            s_Builders[name] = build;
        }

        public static bool IsRegistered(string nameOrPath) { return s_Builders.ContainsKey(NameOf(nameOrPath)); }

        public static IList<string> Registered { get { return s_Order.AsReadOnly(); } }

        public static string PathOf(string name) { return "Assets/Scenes/" + name + ".unity"; }

        internal static string NameOf(string nameOrPath)
        {
            // Only the file name counts, so two scenes with the same name in different folders
            // can't be told apart; Unity accepts a full scene path to choose between them.
            return System.IO.Path.GetFileNameWithoutExtension(nameOrPath ?? "");
        }

        internal static Action Builder(string nameOrPath)
        {
            Action a;
            return s_Builders.TryGetValue(NameOf(nameOrPath), out a) ? a : null;
        }

        internal static int BuildIndexOf(string name)
        {
            for (int i = 0; i < s_Order.Count; i++)
                if (string.Equals(s_Order[i], name, StringComparison.OrdinalIgnoreCase)) return i;
            return -1;
        }

        internal static string NameAt(int buildIndex)
        {
            return buildIndex >= 0 && buildIndex < s_Order.Count ? s_Order[buildIndex] : null;
        }

        internal static SceneData Target
        {
            get
            {
                if (s_Building != null) return s_Building;
                if (s_Active == null)
                {
                    s_Active = new SceneData { Name = "Untitled", Path = "", IsLoaded = true };
                    s_Loaded.Add(s_Active);
                }
                return s_Active;
            }
        }

        internal static SceneData DontDestroyScene
        {
            get
            {
                if (s_DontDestroy == null) s_DontDestroy = new SceneData { Name = "DontDestroyOnLoad", Path = "", IsLoaded = true };
                return s_DontDestroy;
            }
        }

        internal static void AddRoot(GameObject go)
        {
            SceneData s = Target;
            go.m_Scene = s;
            s.Roots.Add(go);
        }

        internal static void MoveToDontDestroy(GameObject root)
        {
            if (root.m_Scene == null || root.m_Scene == DontDestroyScene) return;
            root.m_Scene.Roots.Remove(root);
            root.m_Scene = DontDestroyScene;
            DontDestroyScene.Roots.Add(root);
        }

        internal static void Register(Component c)
        {
            s_Components.Add(c);
        }

        internal static IEnumerable<SceneData> AllLoaded()
        {
            foreach (SceneData s in s_Loaded.ToArray()) yield return s;
            if (s_DontDestroy != null) yield return s_DontDestroy;
        }

        /// <summary>Root objects of every loaded scene, in load order.</summary>
        public static IEnumerable<GameObject> Roots()
        {
            foreach (SceneData s in AllLoaded())
                foreach (GameObject go in s.Roots.ToArray())
                    if (!go.m_Destroyed) yield return go;
        }

        /// <summary>Root objects of every loaded scene, the scene loaded last first (DontDestroyOnLoad's last).</summary>
        public static IEnumerable<GameObject> RootsLastLoadedFirst()
        {
            SceneData[] loaded = s_Loaded.ToArray();
            for (int i = loaded.Length - 1; i >= 0; i--)
                foreach (GameObject go in loaded[i].Roots.ToArray())
                    if (!go.m_Destroyed) yield return go;
            if (s_DontDestroy != null)
                foreach (GameObject go in s_DontDestroy.Roots.ToArray())
                    if (!go.m_Destroyed) yield return go;
        }

        internal static IEnumerable<Object> LiveObjects(Type type)
        {
            foreach (GameObject root in Roots())
                foreach (GameObject go in Hierarchy.Subtree(root, false))
                {
                    if (type.IsInstanceOfType(go)) yield return go;
                    foreach (Component c in go.m_Components.ToArray())
                    {
                        if (c.m_Destroyed || !type.IsInstanceOfType(c)) continue;
                        Behaviour b = c as Behaviour;
                        if (b != null && !b.enabled && !(c is Transform)) continue;
                        yield return c;
                    }
                }
        }

        /// <summary>Forgets every scene and object (tests start each program from nothing).</summary>
        public static void Reset()
        {
            s_Loaded.Clear();
            s_Active = null;
            s_Building = null;
            s_DontDestroy = null;
            s_Components.Clear();
        }

        public static void ClearRegistrations()
        {
            s_Builders.Clear();
            s_Order.Clear();
        }
    }

    /// <summary>Walks and edits the object hierarchy.</summary>
    internal static class Hierarchy
    {
        public static List<GameObject> Subtree(GameObject go, bool includeInactive)
        {
            List<GameObject> list = new List<GameObject>();
            if (go == null || go.m_Destroyed) return list;
            if (!includeInactive && !go.activeInHierarchy) return list;
            Walk(go, includeInactive, list);
            return list;
        }

        static void Walk(GameObject go, bool includeInactive, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform c in go.m_Transform.m_Children.ToArray())
            {
                if (c.m_Destroyed || c.m_GameObject.m_Destroyed) continue;
                if (!includeInactive && !c.m_GameObject.m_ActiveSelf) continue;
                Walk(c.m_GameObject, includeInactive, list);
            }
        }

        public static List<GameObject> ActiveSubtree(GameObject go) { return Subtree(go, false); }

        public static int RootIndex(Transform t)
        {
            GameObject go = t.m_GameObject;
            return go.m_Scene == null ? 0 : go.m_Scene.Roots.IndexOf(go);
        }

        public static SceneData SceneOf(GameObject go)
        {
            return go.transform.root.m_GameObject.m_Scene;
        }

        public static void Reparent(Transform t, Transform p)
        {
            GameObject go = t.m_GameObject;
            List<GameObject> before = Runtime.Loading ? null : ActiveSubtree(go);
            SceneData scene = SceneOf(go);
            if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
            else if (go.m_Scene != null) go.m_Scene.Roots.Remove(go);
            t.m_Parent = p;
            if (p != null)
            {
                p.m_Children.Add(t);
                go.m_Scene = null;
            }
            else
            {
                if (scene == null) scene = SceneRegistry.Target;
                go.m_Scene = scene;
                scene.Roots.Add(go);
            }
            if (before != null) Lifecycle.Reconcile(go, before);
        }

        public static void ReplaceTransform(GameObject go, Transform nt)
        {
            Transform old = go.m_Transform;
            nt.m_GameObject = go;
            nt.m_LocalPosition = old.m_LocalPosition;
            nt.m_LocalRotation = old.m_LocalRotation;
            nt.m_LocalScale = old.m_LocalScale;
            nt.m_Parent = old.m_Parent;
            if (old.m_Parent != null)
            {
                int i = old.m_Parent.m_Children.IndexOf(old);
                old.m_Parent.m_Children[i] = nt;
            }
            foreach (Transform c in old.m_Children)
            {
                c.m_Parent = nt;
                nt.m_Children.Add(c);
            }
            old.m_Children.Clear();
            go.m_Components[go.m_Components.IndexOf(old)] = nt;
            go.m_Transform = nt;
            old.m_Destroyed = true;
        }
    }
}
