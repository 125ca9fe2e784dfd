// Part of the headless Unity engine stand-in: ParticleSystem and its modules, written from the callers.
// No particles are drawn: the system knows its settings, whether it plays and emits (from the clock and
// main.duration) and roughly how many particles are alive.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }

    public sealed class ParticleSystem : Component
    {
        [Serializable]
        public struct MinMaxGradient
        {
            [SerializeField] Color m_Color;
            [SerializeField] Gradient m_Gradient;

            public MinMaxGradient(Color color) { m_Color = color; m_Gradient = null; }
            public MinMaxGradient(Gradient gradient) { m_Color = Color.white; m_Gradient = gradient; }

            public Color color { get { return m_Color; } set { m_Color = value; } }
            public Gradient gradient { get { return m_Gradient; } set { m_Gradient = value; } }

            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
            public static implicit operator MinMaxGradient(Gradient gradient) { return new MinMaxGradient(gradient); }
        }

        [Serializable]
        public struct MinMaxCurve
        {
            /// <summary>
            /// Only a constant is kept, unlike Unity's MinMaxCurve, which can also hold curves or a
            /// random range between two values; every setting here reads just this number.
            /// </summary>
            [SerializeField] float m_Constant;

            public MinMaxCurve(float constant) { m_Constant = constant; }

            public float constant { get { return m_Constant; } set { m_Constant = value; } }

            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        public struct MainModule
        {
            readonly ParticleSystem m_System;
            internal MainModule(ParticleSystem system) { m_System = system; }

            public float duration { get { return m_System.m_Duration; } set { m_System.m_Duration = Math.Max(0.05f, value); } }
            public bool loop { get { return m_System.m_Loop; } set { m_System.m_Loop = value; } }
            public bool playOnAwake { get { return m_System.m_PlayOnAwake; } set { m_System.m_PlayOnAwake = value; } }
            public MinMaxCurve startLifetime { get { return m_System.m_StartLifetime; } set { m_System.m_StartLifetime = value; } }
            public MinMaxCurve startSpeed { get { return m_System.m_StartSpeed; } set { m_System.m_StartSpeed = value; } }
            public MinMaxCurve startSize { get { return m_System.m_StartSize; } set { m_System.m_StartSize = value; } }
            public MinMaxGradient startColor { get { return m_System.m_StartColor; } set { m_System.m_StartColor = value; } }
            public float simulationSpeed { get { return m_System.m_SimulationSpeed; } set { m_System.SetSimulationSpeed(value); } }
            public int maxParticles { get { return m_System.m_MaxParticles; } set { m_System.m_MaxParticles = Math.Max(0, value); } }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem m_System;
            internal EmissionModule(ParticleSystem system) { m_System = system; }

            public bool enabled { get { return m_System.m_EmissionEnabled; } set { m_System.m_EmissionEnabled = value; } }
            public MinMaxCurve rateOverTime { get { return m_System.m_RateOverTime; } set { m_System.m_RateOverTime = value; } }
        }

        public struct ColorOverLifetimeModule
        {
            readonly ParticleSystem m_System;
            internal ColorOverLifetimeModule(ParticleSystem system) { m_System = system; }

            public bool enabled { get { return m_System.m_ColorOverLifetimeEnabled; } set { m_System.m_ColorOverLifetimeEnabled = value; } }
            public MinMaxGradient color { get { return m_System.m_ColorOverLifetime; } set { m_System.m_ColorOverLifetime = value; } }
        }

        [SerializeField] float m_Duration = 5f;
        [SerializeField] bool m_Loop = true;
        [SerializeField] bool m_PlayOnAwake = true;
        [SerializeField] MinMaxCurve m_StartLifetime = 5f;
        [SerializeField] MinMaxCurve m_StartSpeed = 5f;
        [SerializeField] MinMaxCurve m_StartSize = 1f;
        [SerializeField] MinMaxGradient m_StartColor = Color.white;
        [SerializeField] float m_SimulationSpeed = 1f;
        [SerializeField] int m_MaxParticles = 1000;
        [SerializeField] bool m_EmissionEnabled = true;
        [SerializeField] MinMaxCurve m_RateOverTime = 10f;
        [SerializeField] bool m_ColorOverLifetimeEnabled;
        [SerializeField] MinMaxGradient m_ColorOverLifetime = Color.white;

        enum Mode { Stopped, Playing, Paused }
        Mode m_Mode;
        float m_Base, m_Since;          // system time (seconds since Play) = m_Base + (Time.time - m_Since) * simulationSpeed while playing
        float m_EmitFrom, m_EmitUntil;  // game-time window of continuous emission
        readonly List<KeyValuePair<float, int>> m_Bursts = new List<KeyValuePair<float, int>>();  // death time, count

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }
        public ColorOverLifetimeModule colorOverLifetime { get { return new ColorOverLifetimeModule(this); } }

        [Obsolete] public float duration { get { return m_Duration; } }

        float Raw { get { return m_Mode == Mode.Playing ? m_Base + (Time.time - m_Since) * m_SimulationSpeed : m_Base; } }
        float Lifetime { get { return Math.Max(0f, m_StartLifetime.constant); } }

        void SetSimulationSpeed(float value)
        {
            m_Base = Raw;
            m_Since = Time.time;
            m_SimulationSpeed = value;
        }

        /// <summary>Game time at which the running system reaches its duration (for emission).</summary>
        float DurationEnd
        {
            get
            {
                if (m_Loop) return float.PositiveInfinity;
                if (m_SimulationSpeed <= 0f) return float.PositiveInfinity;
                return m_Since + (m_Duration - m_Base) / m_SimulationSpeed;
            }
        }

        public float time
        {
            get
            {
                float t = Raw;
                if (m_Loop) return m_Duration > 0f ? t % m_Duration : 0f;
                return Math.Min(t, m_Duration);
            }
            set
            {
                m_Base = Math.Max(0f, value);
                m_Since = Time.time;
            }
        }

        public bool isPlaying { get { return m_Mode == Mode.Playing && (m_Loop || Raw < m_Duration); } }
        public bool isPaused { get { return m_Mode == Mode.Paused; } }
        public bool isStopped { get { return !isPlaying && !isPaused; } }
        public bool isEmitting { get { return isPlaying && m_EmissionEnabled; } }

        public int particleCount
        {
            get
            {
                float now = Time.time;
                m_Bursts.RemoveAll(b => b.Key <= now);
                long n = 0;
                foreach (KeyValuePair<float, int> b in m_Bursts) n += b.Value;
                if (m_EmissionEnabled)
                {
                    float until = m_Mode == Mode.Playing ? Math.Min(m_EmitUntil, DurationEnd) : m_EmitUntil;
                    float from = Math.Max(m_EmitFrom, now - Lifetime);
                    float to = Math.Min(until, now);
                    // The count is estimated: the rate times the emitting time still within one
                    // lifetime, plus bursts not yet expired, capped at maxParticles, whereas Unity
                    // counts the particles it simulates. For example, rate 10, lifetime 5 and 3 s
                    // of play at speed 1 give 10 × 3 × 1 = 30.
                    if (to > from) n += (long)(m_RateOverTime.constant * (to - from) * m_SimulationSpeed);
                }
                return (int)Math.Min(n, m_MaxParticles);
            }
        }

        public bool IsAlive() { return IsAlive(true); }
        public bool IsAlive(bool withChildren)
        {
            if (isPlaying || particleCount > 0) return true;
            if (withChildren)
                foreach (ParticleSystem c in Children()) if (c != this && c.IsAlive(false)) return true;
            return false;
        }

        IEnumerable<ParticleSystem> Children() { return GetComponentsInChildren<ParticleSystem>(true); }

        public void Play() { Play(true); }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem p in withChildren ? Children() : new[] { this })
                p.Begin();
        }

        void Begin()
        {
            if (m_Mode == Mode.Playing && (m_Loop || Raw < m_Duration)) return;
            if (m_Mode != Mode.Paused) m_Base = 0f;
            m_Mode = Mode.Playing;
            m_Since = Time.time;
            m_EmitFrom = Time.time;
            m_EmitUntil = float.PositiveInfinity;
        }

        public void Stop() { Stop(true, ParticleSystemStopBehavior.StopEmitting); }
        public void Stop(bool withChildren) { Stop(withChildren, ParticleSystemStopBehavior.StopEmitting); }

        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            foreach (ParticleSystem p in withChildren ? Children() : new[] { this })
            {
                if (p.m_Mode == Mode.Playing) p.m_EmitUntil = Math.Min(p.m_EmitUntil, Math.Min(Time.time, p.DurationEnd));
                p.m_Mode = Mode.Stopped;
                p.m_Base = 0f;
                if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) p.Clear(false);
            }
        }

        public void Pause() { Pause(true); }

        public void Pause(bool withChildren)
        {
            foreach (ParticleSystem p in withChildren ? Children() : new[] { this })
            {
                if (p.m_Mode != Mode.Playing) continue;
                p.m_Base = p.Raw;
                p.m_Mode = Mode.Paused;
            }
        }

        public void Clear() { Clear(true); }

        public void Clear(bool withChildren)
        {
            foreach (ParticleSystem p in withChildren ? Children() : new[] { this })
            {
                p.m_Bursts.Clear();
                p.m_EmitFrom = Time.time;
                if (p.m_Mode != Mode.Playing) p.m_EmitUntil = Time.time;
            }
        }

        public void Emit(int count)
        {
            if (count > 0) m_Bursts.Add(new KeyValuePair<float, int>(Time.time + Lifetime, count));
        }

        /// <summary>Moves the system's clock on by 't' seconds (from the start when 'restart'); it stays paused, as in Unity.</summary>
        public void Simulate(float t) { Simulate(t, true, true, true); }
        public void Simulate(float t, bool withChildren) { Simulate(t, withChildren, true, true); }
        public void Simulate(float t, bool withChildren, bool restart) { Simulate(t, withChildren, restart, true); }

        /// <summary>
        /// fixedTimeStep is ignored, and the clock simply moves on by t, whereas in Unity it
        /// chooses whether the time is stepped in fixed increments.
        /// </summary>
        public void Simulate(float t, bool withChildren, bool restart, bool fixedTimeStep)
        {
            foreach (ParticleSystem p in withChildren ? Children() : new[] { this })
            {
                p.m_Base = (restart ? 0f : p.Raw) + t;
                p.m_Mode = Mode.Paused;
            }
        }

        void OnEnable()
        {
            if (m_PlayOnAwake) Play(false);
        }

        void OnDisable()
        {
            Stop(false, ParticleSystemStopBehavior.StopEmittingAndClear);
        }
    }

    public sealed class ParticleSystemRenderer : Renderer { }
}
