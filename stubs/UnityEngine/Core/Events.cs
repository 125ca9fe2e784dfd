// Headless Unity engine stand-in: UnityEvent and UnityAction. Listeners a scene wires in place of the
// inspector are "persistent" (they survive Instantiate, remapped to the clone); AddListener ones are runtime.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    public enum UnityEventCallState { Off = 0, EditorAndRuntime = 1, RuntimeOnly = 2 }

    [Serializable]
    public abstract class UnityEventBase
    {
        sealed class PersistentCall
        {
            public object Target;
            public MethodInfo Method;
            public bool HasArgument;
            public object Argument;
            public bool Dynamic;
        }

        readonly List<PersistentCall> m_Persistent = new List<PersistentCall>();
        readonly List<Delegate> m_Runtime = new List<Delegate>();

        protected void AddRuntime(Delegate d) { if (d != null) m_Runtime.Add(d); }
        protected void RemoveRuntime(Delegate d) { m_Runtime.Remove(d); }

        public void RemoveAllListeners() { m_Runtime.Clear(); }

        public int GetPersistentEventCount() { return m_Persistent.Count; }

        public Object GetPersistentTarget(int index) { return m_Persistent[index].Target as Object; }

        public string GetPersistentMethodName(int index) { return m_Persistent[index].Method.Name; }

        /// <summary>
        /// This does nothing in the stub, so InvokeAll still calls the listener, whereas in Unity
        /// the state Off stops that persistent listener from being called.
        /// </summary>
        public void SetPersistentListenerState(int index, UnityEventCallState state) { }

        /// <summary>Inspector wiring done in code by a scene: the listener receives the event's arguments.</summary>
        public void AddPersistentListener(Delegate call)
        {
            m_Persistent.Add(new PersistentCall { Target = call.Target, Method = call.Method, Dynamic = true });
        }

        /// <summary>Inspector wiring with a fixed argument (int, float, string, bool or an Object).</summary>
        public void AddPersistentListener<TArg>(UnityAction<TArg> call, TArg argument)
        {
            m_Persistent.Add(new PersistentCall { Target = call.Target, Method = call.Method, HasArgument = true, Argument = argument });
        }

        internal void CopyPersistentFrom(UnityEventBase other, Func<object, object> remap)
        {
            m_Persistent.Clear();
            foreach (PersistentCall c in other.m_Persistent)
                m_Persistent.Add(new PersistentCall { Target = remap(c.Target), Method = c.Method, HasArgument = c.HasArgument, Argument = remap(c.Argument), Dynamic = c.Dynamic });
        }

        protected void InvokeAll(object[] args)
        {
            foreach (PersistentCall c in m_Persistent.ToArray())
            {
                Object uo = c.Target as Object;
                if (c.Target is Object && Object.IsNull(uo)) continue;
                object[] callArgs;
                int n = c.Method.GetParameters().Length;
                if (c.HasArgument) callArgs = new[] { c.Argument };
                else if (n == args.Length) callArgs = args;
                else callArgs = new object[n];
                Call(c.Method, c.Target, callArgs);
            }
            foreach (Delegate d in m_Runtime.ToArray())
                Call(d.Method, d.Target, d.Method.GetParameters().Length == args.Length ? args : new object[d.Method.GetParameters().Length]);
        }

        static void Call(MethodInfo m, object target, object[] args)
        {
            try
            {
                object r = m.Invoke(target, args);
                System.Collections.IEnumerator e = r as System.Collections.IEnumerator;
                MonoBehaviour mb = target as MonoBehaviour;
                // A listener that returns an enumerator is started as a coroutine on its
                // MonoBehaviour target in this stub, while Unity's events only call their
                // listeners and start no coroutine.
                if (e != null && mb != null) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException ?? ex);
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddRuntime(call); }
        public void RemoveListener(UnityAction call) { RemoveRuntime(call); }
        public void Invoke() { InvokeAll(new object[0]); }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddRuntime(call); }
        public void RemoveListener(UnityAction<T0> call) { RemoveRuntime(call); }
        public void Invoke(T0 arg0) { InvokeAll(new object[] { arg0 }); }
    }

    [Serializable]
    public abstract class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { AddRuntime(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { RemoveRuntime(call); }
        public void Invoke(T0 arg0, T1 arg1) { InvokeAll(new object[] { arg0, arg1 }); }
    }

    [Serializable]
    public abstract class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) { AddRuntime(call); }
        public void RemoveListener(UnityAction<T0, T1, T2> call) { RemoveRuntime(call); }
        public void Invoke(T0 arg0, T1 arg1, T2 arg2) { InvokeAll(new object[] { arg0, arg1, arg2 }); }
    }

    [Serializable]
    public abstract class UnityEvent<T0, T1, T2, T3> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2, T3> call) { AddRuntime(call); }
        public void RemoveListener(UnityAction<T0, T1, T2, T3> call) { RemoveRuntime(call); }
        public void Invoke(T0 arg0, T1 arg1, T2 arg2, T3 arg3) { InvokeAll(new object[] { arg0, arg1, arg2, arg3 }); }
    }
}
