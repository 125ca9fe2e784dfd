// Part of the headless Unity engine stand-in: the legacy Animation component, AnimationState and AnimationClip,
// written from the callers. Nothing moves: a state knows its clip's length and, from the clock, how far it is.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public sealed class AnimationClip : Object
    {
        [SerializeField] float m_Length = 1f;
        public float frameRate = 60f;
        public WrapMode wrapMode;
        public bool legacy = true;

        public AnimationClip() { }

        /// <summary>A clip of a given length (a scene's stand-in for an imported animation).</summary>
        internal static AnimationClip Make(string name, float seconds, WrapMode wrap)
        {
            return new AnimationClip { name = name ?? "", m_Length = Math.Max(0f, seconds), wrapMode = wrap };
        }

        public float length { get { return m_Length; } }
        public bool isLooping { get { return wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong; } }

        [SerializeField] List<AnimationEvent> m_Events = new List<AnimationEvent>();

        public AnimationEvent[] events
        {
            get { return m_Events.ToArray(); }
            set { m_Events = new List<AnimationEvent>(value ?? new AnimationEvent[0]); }
        }

        public void AddEvent(AnimationEvent evt) { m_Events.Add(evt); }

        /// <summary>Sends the events whose time lies in (from, to] seconds of play to the object, as Unity does.</summary>
        internal void FireEvents(GameObject target, float from, float to)
        {
            if (m_Events.Count == 0 || to <= from) return;
            float len = m_Length > 0f ? m_Length : 1f;
            bool loop = isLooping;
            foreach (AnimationEvent e in m_Events.ToArray())
            {
                for (float t = e.time; t <= to; t += len)
                {
                    if (t > from)
                    {
                        // The argument is picked by which parameter field is set, in this order,
                        // and a field left at its default counts as unset; Unity instead picks it
                        // by the receiving method's parameter type and can also pass the
                        // AnimationEvent itself.
                        object arg = e.objectReferenceParameter != null ? (object)e.objectReferenceParameter
                            : !string.IsNullOrEmpty(e.stringParameter) ? (object)e.stringParameter
                            : e.intParameter != 0 ? (object)e.intParameter
                            : e.floatParameter != 0f ? (object)e.floatParameter : null;
                        // A missing receiver is silently skipped here, whereas Unity logs an error
                        // that the AnimationEvent has no receiver.
                        target.SendMessage(e.functionName, arg, SendMessageOptions.DontRequireReceiver);
                    }
                    if (!loop) break;
                }
            }
        }
    }

    public sealed class AnimationEvent
    {
        public float time;
        public string functionName = "";
        public string stringParameter = "";
        public float floatParameter;
        public int intParameter;
        public Object objectReferenceParameter;
    }

    // Where a state is: 'm_Base' seconds at game time 'm_Since', moving at 'speed' while enabled.
    public sealed class AnimationState
    {
        AnimationClip m_Clip;
        string m_Name;
        bool m_Enabled;
        float m_Speed = 1f, m_Base, m_Since;
        public float weight;
        public WrapMode wrapMode;
        public int layer;

        internal AnimationState(AnimationClip clip, string name, WrapMode ownerWrapMode)
        {
            m_Clip = clip;
            m_Name = name;
            wrapMode = clip.wrapMode != WrapMode.Default ? clip.wrapMode : ownerWrapMode;
        }

        public string name { get { return m_Name; } set { m_Name = value; } }
        public AnimationClip clip { get { return m_Clip; } }
        public float length { get { return m_Clip.length; } }

        bool Loops { get { return wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong; } }

        float Raw { get { return m_Enabled ? m_Base + (Time.time - m_Since) * m_Speed : m_Base; } }

        void Rebase() { m_Base = Raw; m_Since = Time.time; }

        /// <summary>Playing: enabled and, unless it loops or clamps forever, not yet past its end.</summary>
        internal bool Playing
        {
            get
            {
                if (!m_Enabled) return false;
                if (Loops || wrapMode == WrapMode.ClampForever) return true;
                float t = Raw;
                return m_Speed >= 0f ? t < length : t > 0f;
            }
        }

        public bool enabled
        {
            get { return Playing; }
            set
            {
                if (value == m_Enabled) return;
                Rebase();
                m_Enabled = value;
            }
        }

        public float speed { get { return m_Speed; } set { Rebase(); m_Speed = value; } }

        public float time
        {
            get
            {
                float t = Raw;
                if (m_Enabled && !Playing) return 0f;
                if (wrapMode == WrapMode.ClampForever) return Math.Min(t, length);
                return t;
            }
            set { m_Base = value; m_Since = Time.time; }
        }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 1f; }
            set { time = value * length; }
        }

        // A state already playing goes on where it is; otherwise it starts from the beginning.
        internal void Start()
        {
            // A new play sends the clip's events again, from its start (an event at time 0 too)
            if (!Playing) m_EventTime = -1f;
            m_Base = Playing ? Raw : 0f;
            m_Since = Time.time;
            m_Enabled = true;
            weight = 1f;
        }

        float m_EventTime = -1f;

        /// <summary>Sends the clip's events up to where the state has played (a clip that doesn't loop stops at its end).</summary>
        internal void SendEvents(GameObject target)
        {
            if (!m_Enabled) return;
            float t = Loops ? Raw : Math.Min(Raw, length);
            m_Clip.FireEvents(target, m_EventTime, t);
            m_EventTime = t;
        }

        internal void Halt()
        {
            m_Enabled = false;
            m_Base = 0f;
            weight = 0f;
        }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        [SerializeField] AnimationClip m_Clip;
        [SerializeField] List<AnimationClip> m_Clips = new List<AnimationClip>();
        [SerializeField] List<string> m_Names = new List<string>();
        public bool playAutomatically = true;
        [SerializeField] WrapMode m_WrapMode;
        List<AnimationState> m_States;

        /// <summary>Sets the wrap mode of every state too, as in Unity.</summary>
        public WrapMode wrapMode
        {
            get { return m_WrapMode; }
            set { m_WrapMode = value; foreach (AnimationState s in States) s.wrapMode = value; }
        }

        List<AnimationState> States
        {
            get
            {
                if (m_States == null)
                {
                    m_States = new List<AnimationState>();
                    List<AnimationClip> clips = new List<AnimationClip>();
                    List<string> names = new List<string>();
                    if (m_Clip != null && !m_Clips.Contains(m_Clip)) { clips.Add(m_Clip); names.Add(m_Clip.name); }
                    for (int i = 0; i < m_Clips.Count; i++)
                    {
                        if (m_Clips[i] == null) continue;
                        clips.Add(m_Clips[i]);
                        names.Add(i < m_Names.Count ? m_Names[i] : m_Clips[i].name);
                    }
                    m_Clips = clips;
                    m_Names = names;
                    for (int i = 0; i < clips.Count; i++) m_States.Add(new AnimationState(clips[i], names[i], m_WrapMode));
                }
                return m_States;
            }
        }

        public AnimationClip clip { get { return m_Clip; } set { m_Clip = value; if (value != null && Find(value.name) == null) AddClip(value, value.name); } }

        AnimationState Find(string name)
        {
            foreach (AnimationState s in States)
                if (s.name == name) return s;
            return null;
        }

        public AnimationState this[string name] { get { return Find(name); } }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in States)
                    if (s.Playing) return true;
                return false;
            }
        }

        public bool IsPlaying(string name)
        {
            AnimationState s = Find(name);
            return s != null && s.Playing;
        }

        public bool Play() { return m_Clip != null && Play(m_Clip.name); }
        /// <summary>
        /// The mode is ignored: the default clip always plays with StopSameLayer, whereas Unity
        /// applies the PlayMode it is given.
        /// </summary>
        public bool Play(PlayMode mode) { return Play(); }
        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

        public bool Play(string animation, PlayMode mode)
        {
            AnimationState s = Find(animation);
            if (s == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            foreach (AnimationState o in States)
                if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) o.Halt();
            s.Start();
            return true;
        }

        /// <summary>
        /// These overloads switch to the clip at once and ignore fadeLength, whereas Unity fades
        /// the clip in over that time while fading the others out.
        /// </summary>
        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }
        public void Stop() { foreach (AnimationState s in States) s.Halt(); }

        public void Stop(string name)
        {
            AnimationState s = Find(name);
            if (s != null) s.Halt();
        }

        public void Rewind() { foreach (AnimationState s in States) s.time = 0f; }

        public void Rewind(string name)
        {
            AnimationState s = Find(name);
            if (s != null) s.time = 0f;
        }

        /// <summary>
        /// Empty in this stub, whereas Unity's Sample applies the animation states' current values
        /// to the object right away.
        /// </summary>
        public void Sample() { }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null) return;
            RemoveClip(newName);
            States.Add(new AnimationState(clip, newName, m_WrapMode));
            m_Clips.Add(clip);
            m_Names.Add(newName);
        }

        void RemoveClip(string clipName)
        {
            AnimationState s = Find(clipName);
            if (s == null) return;
            int i = States.IndexOf(s);
            States.Remove(s);
            m_Clips.RemoveAt(i);
            m_Names.RemoveAt(i);
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState s = Find(name);
            return s == null ? null : s.clip;
        }

        public int GetClipCount() { return States.Count; }

        public IEnumerator GetEnumerator() { return new List<AnimationState>(States).GetEnumerator(); }

        void OnEnable()
        {
            if (playAutomatically && m_Clip != null) Play();
        }

        /// <summary>Once a frame: the events of the clips playing are sent, as Unity sends a legacy clip's events.</summary>
        internal void Tick()
        {
            foreach (AnimationState s in States) s.SendEvents(gameObject);
        }

        void OnDisable() { Stop(); }
    }
}
