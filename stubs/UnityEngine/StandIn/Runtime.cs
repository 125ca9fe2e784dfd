// Headless Unity engine stand-in: the frame loop (Start, FixedUpdate, Update, coroutines, LateUpdate,
// end of frame, destroys), scene loading and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine.StandIn
{
    public static class Runtime
    {
        /// <summary>Seconds of game time one frame lasts.</summary>
        public static float FrameTime = 1f / 30f;

        internal static bool Loading { get { return SceneRegistry.s_Building != null; } }

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        internal static bool InEndOfFrame;
        static float s_FixedAccumulator;
        static readonly List<PendingDestroy> s_Destroys = new List<PendingDestroy>();
        static readonly List<SceneOp> s_SceneOps = new List<SceneOp>();

        sealed class PendingDestroy
        {
            public Object Target;
            public float At;
        }

        internal sealed class SceneOp
        {
            public bool Load;
            public string Name;
            public SceneData Scene;
            public LoadSceneMode Mode;
            public AsyncOperation Operation;
        }

        /// <summary>Runs frames until 'seconds' of game time have passed (at least one frame).</summary>
        public static void Run(float seconds)
        {
            float end = Time.s_UnscaledTime + seconds - FrameTime * 0.5f;
            do { Step(); } while (Time.s_UnscaledTime < end && !QuitRequested);
        }

        /// <summary>Runs a number of frames.</summary>
        public static void Frames(int count)
        {
            for (int i = 0; i < count && !QuitRequested; i++) Step();
        }

        /// <summary>One frame, in Unity's order.</summary>
        public static void Step()
        {
            Net.WaitForPending();
            Time.Advance(FrameTime);
            Input.BeginFrame();
            RunSceneOps();

            // As Unity's delayed start-up: new behaviours get Start before the fixed steps, whose contacts they may receive
            StartPending();
            s_FixedAccumulator += Time.deltaTime;
            while (s_FixedAccumulator >= Time.fixedDeltaTime)
            {
                s_FixedAccumulator -= Time.fixedDeltaTime;
                ForEachBehaviour("FixedUpdate");
                Contacts.Step();
                Coroutines.Resume(Coroutines.Phase.FixedUpdate);
            }

            StartPending();
            ForEachBehaviour("Update");
            Invoker.Run();
            Coroutines.Resume(Coroutines.Phase.Update);
            foreach (Component c in SceneRegistry.s_Components.ToArray())
            {
                Animator a = c as Animator;
                if (a != null && !a.m_Destroyed && a.isActiveAndEnabled) a.Tick();
                Animation legacy = c as Animation;
                if (legacy != null && !legacy.m_Destroyed && legacy.isActiveAndEnabled) legacy.Tick();
            }
            ForEachBehaviour("LateUpdate");
            InEndOfFrame = true;
            Coroutines.Resume(Coroutines.Phase.EndOfFrame);
            InEndOfFrame = false;
            RunDestroys();
            Input.EndFrame();
        }

        static void StartPending()
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.m_Started || !mb.isActiveAndEnabled || !mb.m_Awoken || mb.m_Destroyed) continue;
                mb.m_Started = true;
                Lifecycle.Call(mb, "Start");
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            List<Component> all = SceneRegistry.s_Components;
            for (int i = 0; i < all.Count; i++)
            {
                MonoBehaviour mb = all[i] as MonoBehaviour;
                if (mb != null) list.Add(mb);
            }
            return list;
        }

        static void ForEachBehaviour(string message)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.m_Destroyed || !mb.m_Started || !mb.isActiveAndEnabled) continue;
                Lifecycle.Call(mb, message);
            }
        }

        // Destroy

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_Destroys.Add(new PendingDestroy { Target = obj, At = Time.time + delay });
        }

        /// <summary>
        /// Objects that are due go only after the end-of-frame coroutines have resumed; Unity
        /// destroys them after the frame's updates but before rendering, so its WaitForEndOfFrame
        /// coroutines no longer find them.
        /// </summary>
        static void RunDestroys()
        {
            foreach (PendingDestroy d in s_Destroys.ToArray())
            {
                if (d.At > Time.time + 1e-5f) continue;
                s_Destroys.Remove(d);
                if (!Object.IsNull(d.Target)) DestroyNow(d.Target);
            }
            SceneRegistry.s_Components.RemoveAll(c => c.m_Destroyed);
        }

        internal static void DestroyNow(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go != null)
            {
                List<GameObject> tree = Hierarchy.Subtree(go, true);
                foreach (GameObject g in tree)
                {
                    bool active = g.activeInHierarchy;
                    foreach (Component c in g.m_Components.ToArray())
                    {
                        Behaviour b = c as Behaviour;
                        if (active && (b == null || b.m_Enabled) && c.m_Awoken) Lifecycle.Call(c, "OnDisable");
                    }
                }
                foreach (GameObject g in tree)
                    foreach (Component c in g.m_Components.ToArray())
                        if (c.m_Awoken) Lifecycle.Call(c, "OnDestroy");
                Transform t = go.m_Transform;
                if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
                else if (go.m_Scene != null) go.m_Scene.Roots.Remove(go);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.m_Components)
                    {
                        MonoBehaviour mb = c as MonoBehaviour;
                        if (mb != null) { Coroutines.StopAll(mb); Invoker.Cancel(mb, null); }
                        c.m_Destroyed = true;
                    }
                    g.m_Destroyed = true;
                }
                return;
            }
            Component comp = obj as Component;
            if (comp != null)
            {
                if (comp is Transform) { DestroyNow(comp.m_GameObject); return; }
                Behaviour b = comp as Behaviour;
                if ((b == null || b.m_Enabled) && comp.m_Awoken && comp.m_GameObject.activeInHierarchy) Lifecycle.Call(comp, "OnDisable");
                if (comp.m_Awoken) Lifecycle.Call(comp, "OnDestroy");
                MonoBehaviour mb = comp as MonoBehaviour;
                if (mb != null) { Coroutines.StopAll(mb); Invoker.Cancel(mb, null); }
                comp.m_GameObject.m_Components.Remove(comp);
                comp.m_Destroyed = true;
                return;
            }
            obj.m_Destroyed = true;
        }

        // Scenes

        internal static void QueueSceneOp(SceneOp op)
        {
            s_SceneOps.Add(op);
        }

        static void RunSceneOps()
        {
            while (s_SceneOps.Count > 0)
            {
                SceneOp op = s_SceneOps[0];
                s_SceneOps.RemoveAt(0);
                if (op.Load) LoadNow(op.Name, op.Mode);
                else UnloadNow(op.Scene);
                if (op.Operation != null) op.Operation.Complete();
            }
        }

        /// <summary>Builds a registered scene now: its objects are created, then woken, then sceneLoaded runs.</summary>
        public static Scene LoadNow(string nameOrPath, LoadSceneMode mode)
        {
            Action build = SceneRegistry.Builder(nameOrPath);
            if (build == null)
            {
                Debug.LogError("Scene '" + nameOrPath + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return new Scene(null);
            }
            if (mode == LoadSceneMode.Single)
                foreach (SceneData old in SceneRegistry.s_Loaded.ToArray()) UnloadNow(old);
            string name = SceneRegistry.NameOf(nameOrPath);
            SceneData s = new SceneData { Name = name, Path = SceneRegistry.PathOf(name), BuildIndex = SceneRegistry.BuildIndexOf(name) };
            SceneRegistry.s_Loaded.Add(s);
            if (mode == LoadSceneMode.Single || SceneRegistry.s_Active == null) SceneRegistry.s_Active = s;
            SceneData outer = SceneRegistry.s_Building;
            SceneRegistry.s_Building = s;
            try { build(); }
            finally { SceneRegistry.s_Building = outer; }
            s.IsLoaded = true;
            if (!Loading) Lifecycle.AwakenTree(s.Roots.ToArray());
            SceneManager.RaiseLoaded(new Scene(s), mode);
            return new Scene(s);
        }

        internal static void UnloadNow(SceneData s)
        {
            if (s == null || !SceneRegistry.s_Loaded.Contains(s)) return;
            foreach (GameObject root in s.Roots.ToArray()) DestroyNow(root);
            SceneRegistry.s_Loaded.Remove(s);
            s.IsLoaded = false;
            if (SceneRegistry.s_Active == s)
                SceneRegistry.s_Active = SceneRegistry.s_Loaded.Count > 0 ? SceneRegistry.s_Loaded[0] : null;
            SceneRegistry.s_Components.RemoveAll(c => c.m_Destroyed);
            SceneManager.RaiseUnloaded(new Scene(s));
        }

        /// <summary>Sends OnApplicationQuit to every behaviour and marks the program as quitting.</summary>
        internal static void Quit()
        {
            if (QuitRequested) return;
            foreach (MonoBehaviour mb in Behaviours())
                if (!mb.m_Destroyed && mb.m_Awoken) Lifecycle.Call(mb, "OnApplicationQuit");
            QuitRequested = true;
        }

        /// <summary>Forgets everything: scenes, objects, time, input, pending work (tests start from nothing).</summary>
        public static void Reset()
        {
            SceneRegistry.Reset();
            s_Destroys.Clear();
            s_SceneOps.Clear();
            s_FixedAccumulator = 0f;
            QuitRequested = false;
            Coroutines.Reset();
            Invoker.Reset();
            Time.Reset();
            Input.Reset();
            Pointer.Reset();
            Screen.Reset();
            Physics.Reset();
            SceneManager.ResetEvents();
        }
    }

    internal static class Invoker
    {
        sealed class Entry
        {
            public MonoBehaviour Owner;
            public string Method;
            public float At;
            public float Repeat;
        }

        static readonly List<Entry> s_Entries = new List<Entry>();

        public static void Add(MonoBehaviour owner, string method, float time, float repeat)
        {
            s_Entries.Add(new Entry { Owner = owner, Method = method, At = Time.time + time, Repeat = repeat });
        }

        public static void Cancel(MonoBehaviour owner, string method)
        {
            s_Entries.RemoveAll(e => e.Owner == (object)owner && (method == null || e.Method == method));
        }

        public static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return s_Entries.Exists(e => e.Owner == (object)owner && (method == null || e.Method == method));
        }

        public static void Run()
        {
            foreach (Entry e in s_Entries.ToArray())
            {
                if (!s_Entries.Contains(e) || e.At > Time.time + 1e-5f) continue;
                if (Object.IsNull(e.Owner)) { s_Entries.Remove(e); continue; }
                if (e.Repeat > 0f) e.At += e.Repeat;
                else s_Entries.Remove(e);
                MethodInfo m = Messages.FindMethod(e.Owner.GetType(), e.Method, null);
                if (m == null) Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Method + " couldn't be called.");
                else if (e.Owner.gameObject.activeInHierarchy && m.GetParameters().Length == 0) Messages.Invoke(e.Owner, m, new object[0]);
            }
        }

        public static void Reset() { s_Entries.Clear(); }
    }
}
