// Headless Unity engine stand-in: MonoBehaviour messages (Awake, OnEnable, Start, Update ...) and SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.StandIn
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<string, MethodInfo> s_Cache = new Dictionary<string, MethodInfo>();

        /// <summary>The method a message reaches: most derived first, private ones too.</summary>
        public static MethodInfo FindMethod(Type type, string name, object value)
        {
            string key = type.AssemblyQualifiedName + ":" + name + ":" + (value == null ? "" : value.GetType().FullName);
            MethodInfo found;
            lock (s_Cache)
                if (s_Cache.TryGetValue(key, out found)) return found;
            found = null;
            for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo noArg = null, oneArg = null;
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0) noArg = m;
                    else if (ps.Length == 1 && Accepts(ps[0].ParameterType, value)) oneArg = m;
                }
                found = value != null ? (oneArg ?? noArg) : (noArg ?? oneArg);
            }
            lock (s_Cache) s_Cache[key] = found;
            return found;
        }

        static bool Accepts(Type p, object value)
        {
            if (value == null) return !p.IsValueType || Nullable.GetUnderlyingType(p) != null;
            return p.IsInstanceOfType(value);
        }

        /// <summary>Calls the method on every MonoBehaviour of the object; true if one had it.</summary>
        public static bool Send(GameObject go, string name, object value)
        {
            bool received = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed) continue;
                MethodInfo m = FindMethod(mb.GetType(), name, value);
                if (m == null) continue;
                received = true;
                Invoke(mb, m, m.GetParameters().Length == 1 ? new[] { value } : new object[0]);
            }
            return received;
        }

        public static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                object r = m.Invoke(mb, args);
                IEnumerator e = r as IEnumerator;
                if (e != null && mb.gameObject.activeInHierarchy) Coroutines.Start(mb, e, m.Name);
                return r;
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException ?? ex);
                return null;
            }
        }
    }

    internal static class Lifecycle
    {
        /// <summary>Calls a message method by name on a component, if its type has one.</summary>
        public static void Call(Component c, string name)
        {
            if (c.m_Destroyed && name != "OnDestroy" && name != "OnDisable") return;
            MethodInfo m = Messages.FindMethod(c.GetType(), name, null);
            if (m == null || m.GetParameters().Length != 0) return;
            try
            {
                object r = m.Invoke(c, null);
                IEnumerator e = r as IEnumerator;
                MonoBehaviour mb = c as MonoBehaviour;
                // Any parameterless message that returns an IEnumerator is started as a coroutine
                // here, Awake and Update included. Unity runs Start this way but does not run
                // Awake or Update as coroutines.
                if (e != null && mb != null && mb.gameObject.activeInHierarchy) Coroutines.Start(mb, e, name);
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException ?? ex);
            }
        }

        /// <summary>Awake, then OnEnable when enabled: a component on an active object coming to life.</summary>
        public static void Awaken(Component c)
        {
            if (c.m_Awoken || c.m_Destroyed) return;
            c.m_Awoken = true;
            Call(c, "Awake");
            Behaviour b = c as Behaviour;
            if (!c.m_Destroyed && c.m_GameObject != null && c.m_GameObject.activeInHierarchy && (b == null || b.m_Enabled))
                Call(c, "OnEnable");
        }

        /// <summary>Objects that became active since 'before' get Awake/OnEnable.</summary>
        public static void Activated(GameObject root, List<GameObject> before)
        {
            HashSet<GameObject> was = new HashSet<GameObject>(before);
            foreach (GameObject go in Hierarchy.ActiveSubtree(root))
            {
                if (was.Contains(go)) continue;
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (!go.activeInHierarchy) break;
                    if (!c.m_Awoken) Awaken(c);
                    else
                    {
                        // Plain components (a ParticleSystem) hear it too, as Unity's own do.
                        Behaviour b = c as Behaviour;
                        if (b == null || b.m_Enabled) Call(c, "OnEnable");
                    }
                }
            }
        }

        /// <summary>Objects of 'before' that are no longer active get OnDisable and lose their coroutines.</summary>
        public static void Deactivated(List<GameObject> before)
        {
            foreach (GameObject go in before)
            {
                if (go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components.ToArray())
                {
                    Behaviour b = c as Behaviour;
                    if ((b == null || b.m_Enabled) && c.m_Awoken) Call(c, "OnDisable");
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null) Coroutines.StopAll(mb);
                }
            }
        }

        public static void Reconcile(GameObject root, List<GameObject> before)
        {
            Deactivated(before);
            Activated(root, before);
        }

        /// <summary>Awake/OnEnable for every active object of a freshly built or instantiated hierarchy.</summary>
        public static void AwakenTree(IEnumerable<GameObject> roots)
        {
            foreach (GameObject root in roots)
                foreach (GameObject go in Hierarchy.ActiveSubtree(root))
                    foreach (Component c in go.m_Components.ToArray())
                        if (go.activeInHierarchy && !c.m_Awoken) Awaken(c);
        }
    }
}
