// Part of the headless Unity engine stand-in: Animator, its controller and state info, written from the callers.
// There is no state machine: the animator keeps its parameters and is in the state it was last told to play
// (at first the controller's default state); how far the state is comes from the clock and its clip's length.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        [SerializeField] internal AnimationClip[] m_Clips = new AnimationClip[0];
        [SerializeField] internal string m_DefaultState = "";

        public AnimationClip[] animationClips { get { return (AnimationClip[])m_Clips.Clone(); } }

        /// <summary>
        /// A transition of the stand-in's small state machine: from a state ("" = any state) to another when a
        /// trigger or bool parameter is set, or (ExitTime) when the state's clip has played to its end.
        /// </summary>
        internal sealed class Transition
        {
            public string From, Condition, To;
            public bool ExitTime;
        }

        internal readonly List<Transition> m_Transitions = new List<Transition>();

        /// <summary>The clip a state plays: the controller's clip of the same name.</summary>
        internal AnimationClip ClipOf(string state)
        {
            foreach (AnimationClip c in m_Clips)
                if (c != null && c.name == state) return c;
            return null;
        }
    }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        internal float m_NormalizedTime, m_Length;

        public bool IsName(string name)
        {
            int h = Animator.StringToHash(name);
            return h == shortNameHash || h == fullPathHash;
        }

        public int shortNameHash { get { return Animator.StringToHash(m_Name ?? ""); } }
        public int fullPathHash { get { return Animator.StringToHash("Base Layer." + (m_Name ?? "")); } }
        public float normalizedTime { get { return m_NormalizedTime; } }
        public float length { get { return m_Length; } }
    }

    public sealed class Animator : Behaviour
    {
        [SerializeField] RuntimeAnimatorController m_Controller;
        [SerializeField] float m_Speed = 1f;

        readonly Dictionary<int, object> m_Params = new Dictionary<int, object>();
        string m_State;
        float m_Base, m_Since;
        bool m_Running;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set { m_Controller = value; ResetState(); }
        }

        // CRC-32 of the UTF-8 name: the same name always gives the same id.
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
            }
            return (int)(crc ^ 0xFFFFFFFFu);
        }

        // Parameters

        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        public void SetTrigger(int id) { m_Params[id] = true; m_Triggers.Add(id); }
        public void ResetTrigger(string name) { m_Params[StringToHash(name)] = false; }
        public void ResetTrigger(int id) { m_Params[id] = false; }
        public void SetBool(string name, bool value) { m_Params[StringToHash(name)] = value; }
        public void SetBool(int id, bool value) { m_Params[id] = value; }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public bool GetBool(int id) { object v; return m_Params.TryGetValue(id, out v) && v is bool && (bool)v; }
        public void SetInteger(string name, int value) { m_Params[StringToHash(name)] = value; }
        public void SetInteger(int id, int value) { m_Params[id] = value; }
        public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
        public int GetInteger(int id) { object v; return m_Params.TryGetValue(id, out v) && v is int ? (int)v : 0; }
        public void SetFloat(string name, float value) { m_Params[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { m_Params[id] = value; }
        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
        public float GetFloat(int id) { object v; return m_Params.TryGetValue(id, out v) && v is float ? (float)v : 0f; }

        // State

        string State
        {
            get
            {
                if (m_State == null) m_State = m_Controller == null ? "" : m_Controller.m_DefaultState ?? "";
                return m_State;
            }
        }

        public float speed
        {
            get { return m_Speed; }
            set { Rebase(); m_Speed = value; }
        }

        bool Running { get { return m_Running; } }

        // Seconds into the current state.
        float Elapsed { get { return Running ? m_Base + (Time.time - m_Since) * m_Speed : m_Base; } }

        void Rebase()
        {
            m_Base = Elapsed;
            m_Since = Time.time;
        }

        AnimationClip StateClip { get { return m_Controller == null ? null : m_Controller.ClipOf(State); } }

        float StateLength
        {
            get
            {
                AnimationClip c = StateClip;
                return c != null && c.length > 0f ? c.length : 1f;
            }
        }

        float m_LastEventTime;

        /// <summary>Once a frame: transitions whose condition holds are taken, and the clip's events are sent.</summary>
        internal void Tick()
        {
            if (!m_Running || m_Controller == null) return;
            for (int guard = 0; guard < 8; guard++)
            {
                AnimationClip clip = StateClip;
                float elapsed = Elapsed;
                if (clip != null) clip.FireEvents(gameObject, m_LastEventTime, elapsed);
                m_LastEventTime = elapsed;
                RuntimeAnimatorController.Transition next = null;
                foreach (RuntimeAnimatorController.Transition t in m_Controller.m_Transitions)
                {
                    if (t.From != "" && t.From != State) continue;
                    if (t.ExitTime ? elapsed >= StateLength : ConditionHolds(t.Condition, t.To)) { next = t; break; }
                }
                if (next == null) return;
                float carry = next.ExitTime ? elapsed - StateLength : 0f;
                if (!next.ExitTime && m_Params.ContainsKey(StringToHash(next.Condition)) && m_Params[StringToHash(next.Condition)] is bool && IsTrigger(next.Condition))
                    m_Params[StringToHash(next.Condition)] = false;
                m_State = next.To;
                m_Base = carry;
                m_Since = Time.time;
                m_LastEventTime = 0f;
            }
        }

        readonly HashSet<int> m_Triggers = new HashSet<int>();

        bool IsTrigger(string name) { return m_Triggers.Contains(StringToHash(name)); }

        bool ConditionHolds(string name, string to)
        {
            object v;
            if (!m_Params.TryGetValue(StringToHash(name), out v) || !(v is bool) || !(bool)v) return false;
            // A bool holds as long as it is set; it only leads into its state once
            return IsTrigger(name) || State != to;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { m_Name = State, m_NormalizedTime = Elapsed / StateLength, m_Length = StateLength };
        }

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }

        /// <summary>Goes to the state; at 'normalizedTime' if given, else from the start (or where it is, if already in it).</summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            bool same = stateName == State;
            m_State = stateName ?? "";
            m_LastEventTime = 0f;
            if (!float.IsNegativeInfinity(normalizedTime)) m_Base = normalizedTime * StateLength;
            else if (!same) m_Base = 0f;
            else m_Base = Elapsed;
            m_Since = Time.time;
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            string name = NameOf(stateNameHash);
            if (name != null) Play(name, layer, normalizedTime);
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration) { Play(stateName, -1, float.NegativeInfinity); }
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer) { Play(stateName, layer, float.NegativeInfinity); }
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer, float normalizedTimeOffset) { Play(stateName, layer, normalizedTimeOffset); }

        string NameOf(int hash)
        {
            List<string> names = new List<string> { State };
            if (m_Controller != null)
            {
                names.Add(m_Controller.m_DefaultState);
                foreach (AnimationClip c in m_Controller.m_Clips) if (c != null) names.Add(c.name);
            }
            foreach (string n in names)
                if (n != null && (StringToHash(n) == hash || StringToHash("Base Layer." + n) == hash)) return n;
            return null;
        }

        /// <summary>There are no transitions: the animator goes straight to the state it is told to play.</summary>
        public bool IsInTransition(int layerIndex) { return false; }

        public void Rebind() { ResetState(); }

        /// <summary>Leaves recorded-playback mode; the stand-in never records, so the animator just goes on.</summary>
        public void StopPlayback() { }

        void ResetState()
        {
            m_State = null;
            m_Base = 0f;
            m_Since = Time.time;
        }

        // As in Unity, an animator that is enabled again starts over in the default state.
        void OnEnable()
        {
            ResetState();
            m_Running = true;
        }

        void OnDisable()
        {
            Rebase();
            m_Running = false;
        }
    }
}
