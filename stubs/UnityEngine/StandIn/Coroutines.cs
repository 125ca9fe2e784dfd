// Headless Unity engine stand-in: coroutines and what they can wait on.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.StandIn
{
    internal static class Coroutines
    {
        public enum Phase { Update, EndOfFrame, FixedUpdate }

        static readonly List<Coroutine> s_Running = new List<Coroutine>();

        public static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine co = new Coroutine { Owner = owner, MethodName = methodName };
            co.Stack.Push(routine);
            s_Running.Add(co);
            Advance(co);
            return co;
        }

        /// <summary>Runs the coroutine until it yields something to wait for, or ends.</summary>
        static void Advance(Coroutine co)
        {
            while (!co.Done)
            {
                if (Object.IsNull(co.Owner)) { Finish(co); return; }
                IEnumerator top = co.Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    Finish(co);
                    return;
                }
                if (co.Done) return;
                if (!moved)
                {
                    co.Stack.Pop();
                    if (co.Stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                object y = top.Current;
                co.WaitFrame = Time.frameCount;
                co.StartedInEndOfFrame = Runtime.InEndOfFrame;
                co.Wait = y;
                co.WaitUntilTime = 0f;
                if (y == null) return;
                WaitForSeconds ws = y as WaitForSeconds;
                if (ws != null) { co.WaitUntilTime = Time.time + ws.m_Seconds; return; }
                if (y is WaitForEndOfFrame || y is WaitForFixedUpdate || y is Coroutine || y is AsyncOperation || y is CustomYieldInstruction) return;
                IEnumerator nested = y as IEnumerator;
                if (nested != null)
                {
                    co.Wait = null;
                    co.Stack.Push(nested);
                    continue;
                }
                return;
            }
        }

        static bool Ready(Coroutine co, Phase phase)
        {
            object w = co.Wait;
            if (w is WaitForEndOfFrame)
                return phase == Phase.EndOfFrame && (co.WaitFrame < Time.frameCount || !co.StartedInEndOfFrame);
            if (w is WaitForFixedUpdate) return phase == Phase.FixedUpdate && co.WaitFrame < Time.frameCount;
            if (phase != Phase.Update) return false;
            Coroutine child = w as Coroutine;
            if (child != null) return child.Done;
            if (co.WaitFrame >= Time.frameCount) return false;
            if (w == null) return true;
            if (w is WaitForSeconds) return Time.time + 1e-5f >= co.WaitUntilTime;
            AsyncOperation op = w as AsyncOperation;
            if (op != null) return op.isDone;
            CustomYieldInstruction cy = w as CustomYieldInstruction;
            if (cy != null) return !cy.keepWaiting;
            return true;
        }

        public static void Resume(Phase phase)
        {
            foreach (Coroutine co in s_Running.ToArray())
            {
                if (co.Done) continue;
                if (Object.IsNull(co.Owner)) { Finish(co); continue; }
                if (!Ready(co, phase)) continue;
                Advance(co);
            }
            s_Running.RemoveAll(c => c.Done);
        }

        static void Finish(Coroutine co)
        {
            co.Done = true;
            co.Stack.Clear();
        }

        public static void Stop(MonoBehaviour owner, Coroutine routine)
        {
            if (routine != null) Finish(routine);
        }

        public static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in s_Running.ToArray())
                if (co.Owner == (object)owner && co.Stack.Count > 0 && Contains(co, routine)) Finish(co);
        }

        static bool Contains(Coroutine co, IEnumerator routine)
        {
            foreach (IEnumerator e in co.Stack)
                if (ReferenceEquals(e, routine)) return true;
            return false;
        }

        public static void Stop(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in s_Running.ToArray())
                if (co.Owner == (object)owner && co.MethodName == methodName) Finish(co);
        }

        public static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_Running.ToArray())
                if (co.Owner == (object)owner) Finish(co);
        }

        public static void Reset() { s_Running.Clear(); }
    }
}

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour Owner;
        internal string MethodName;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal bool Done;
        internal object Wait;
        internal int WaitFrame;
        internal float WaitUntilTime;
        internal bool StartedInEndOfFrame;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float m_Until;
        public float waitTime;
        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
            m_Until = Time.realtimeSinceStartup + time;
        }
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < m_Until - 1e-5f; } }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return !m_Predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return m_Predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        bool m_Done;
        public bool allowSceneActivation = true;
        public int priority;
        /// <summary>
        /// Handlers run only when Complete is called, so a handler added after the operation has
        /// finished is never called. Unity calls a handler added to an already finished operation
        /// straight away.
        /// </summary>
        public event Action<AsyncOperation> completed;

        public virtual bool isDone { get { return m_Done; } }
        /// <summary>
        /// This getter gives only 0 before Complete and 1 after it, with nothing in between.
        /// Unity's operations report progress as they go, and a scene load held back by
        /// allowSceneActivation = false stops at 0.9.
        /// </summary>
        public virtual float progress { get { return m_Done ? 1f : 0f; } }

        internal void Complete()
        {
            m_Done = true;
            if (completed != null) completed(this);
        }
    }
}
