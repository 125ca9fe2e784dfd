// Headless Unity engine stand-in: what a scene start needs to build a scene in code in place of the editor:
// objects, prefabs (assets outside any scene), inspector fields (private ones too), placeholder art and
// inspector-wired events.
using System;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine.StandIn
{
    public static class SceneKit
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>A new object under 'parent' with the given components (added in order).</summary>
        public static GameObject Node(string name, Transform parent, params Type[] components)
        {
            GameObject go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (Type t in components) go.AddComponent(t);
            return go;
        }

        /// <summary>A new UI object (RectTransform) under 'parent'; it fills its parent unless sized later.</summary>
        public static GameObject UiNode(string name, Transform parent, params Type[] components)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            RectTransform rt = (RectTransform)go.transform;
            if (parent != null) go.transform.SetParent(parent, false);
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.one;
            rt.sizeDelta = Vector2.zero;
            foreach (Type t in components) go.AddComponent(t);
            return go;
        }

        /// <summary>Places a UI object: anchored at the parent's centre, at 'position', with 'size'.</summary>
        public static RectTransform Place(GameObject go, Vector2 position, Vector2 size)
        {
            RectTransform rt = (RectTransform)go.transform;
            rt.anchorMin = rt.anchorMax = new Vector2(0.5f, 0.5f);
            rt.sizeDelta = size;
            rt.anchoredPosition = position;
            return rt;
        }

        /// <summary>Turns an object into a prefab: an asset outside every scene, woken only in its clones.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.transform.SetParent(null, false);
            if (go.m_Scene != null) go.m_Scene.Roots.Remove(go);
            go.m_Scene = null;
            go.m_IsPrefabAsset = true;
            return go;
        }

        /// <summary>Sets an inspector field or property (private ones too) by name.</summary>
        public static T Set<T>(T target, string member, object value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(member, Flags);
                if (f != null) { f.SetValue(target, value); return target; }
                PropertyInfo p = t.GetProperty(member, Flags);
                if (p != null && p.CanWrite) { p.SetValue(target, value, null); return target; }
            }
            throw new MissingMemberException(target.GetType().Name, member);
        }

        /// <summary>Reads a field or property (private ones too) by name.</summary>
        public static object Get(object target, string member)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(member, Flags);
                if (f != null) return f.GetValue(target);
                PropertyInfo p = t.GetProperty(member, Flags);
                if (p != null && p.CanRead) return p.GetValue(target, null);
            }
            throw new MissingMemberException(target.GetType().Name, member);
        }

        /// <summary>Placeholder art: a sprite named after what it stands for.</summary>
        public static Sprite Art(string name) { return Sprite.Placeholder(name); }

        /// <summary>Placeholder art for a numbered set (e.g. symbol sprites named by their index).</summary>
        public static Sprite[] Art(string prefix, int count)
        {
            Sprite[] s = new Sprite[count];
            for (int i = 0; i < count; i++) s[i] = Sprite.Placeholder(prefix + i);
            return s;
        }

        /// <summary>A sound of a given length, named after what it stands for (stand-in for an imported clip).</summary>
        public static AudioClip Sound(string name, float seconds) { return AudioClip.Make(name, seconds); }

        /// <summary>An animation of a given length (stand-in for an imported clip); Loop or PingPong keep it playing.</summary>
        public static AnimationClip Clip(string name, float seconds, WrapMode wrapMode = WrapMode.Default)
        {
            return AnimationClip.Make(name, seconds, wrapMode);
        }

        /// <summary>An animator controller: its states are its clips (by name); the animator starts in 'defaultState'.</summary>
        /// <summary>A transition: from state 'from' ("" = any) to 'to' when the trigger or bool 'condition' is set.</summary>
        public static RuntimeAnimatorController Transition(RuntimeAnimatorController controller, string from, string condition, string to)
        {
            controller.m_Transitions.Add(new RuntimeAnimatorController.Transition { From = from ?? "", Condition = condition, To = to });
            return controller;
        }

        /// <summary>A transition from 'from' to 'to' when the clip of 'from' has played to its end.</summary>
        public static RuntimeAnimatorController ExitTransition(RuntimeAnimatorController controller, string from, string to)
        {
            controller.m_Transitions.Add(new RuntimeAnimatorController.Transition { From = from ?? "", To = to, ExitTime = true });
            return controller;
        }

        public static RuntimeAnimatorController Controller(string name, string defaultState, params AnimationClip[] clips)
        {
            return new RuntimeAnimatorController { name = name, m_DefaultState = defaultState ?? "", m_Clips = clips ?? new AnimationClip[0] };
        }

        /// <summary>Inspector wiring of a UnityEvent (e.g. a Button's onClick) to a handler.</summary>
        public static void Wire(UnityEventBase ev, Delegate handler) { ev.AddPersistentListener(handler); }

        public static void Wire<TArg>(UnityEventBase ev, UnityAction<TArg> handler, TArg argument) { ev.AddPersistentListener(handler, argument); }
    }
}
