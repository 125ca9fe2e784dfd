// Part of the headless Unity engine stand-in: AudioClip, AudioSource and AudioListener, written from the callers.
// No sound: a source knows what it plays and, from the clock, whether it is still playing.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        [SerializeField] float m_Length;

        internal AudioClip() { }

        /// <summary>A clip of a given length (a scene's stand-in for an imported sound).</summary>
        internal static AudioClip Make(string name, float seconds)
        {
            return new AudioClip { name = name ?? "", m_Length = Math.Max(0f, seconds) };
        }

        public float length { get { return m_Length; } }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }

    // Audio runs on unscaled time, as Unity's does. The play position is 'm_Base' seconds of the clip at
    // 'm_Since' (unscaled time), moving at 'pitch' while playing and not paused.
    public sealed class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] float m_Volume = 1f;
        [SerializeField] float m_Pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;

        bool m_Playing, m_Paused;
        float m_Base, m_Since, m_Delay, m_StartAt;
        float m_OneShotEnd = float.NegativeInfinity;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { if (m_Clip != value) { m_Clip = value; Stop(); } }
        }

        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public float pitch { get { return m_Pitch; } set { Rebase(); m_Pitch = value; } }

        static float Now { get { return Time.unscaledTime; } }
        float Rate { get { return m_Pitch > 0f ? m_Pitch : 0f; } }
        float Length { get { return m_Clip == null ? 0f : m_Clip.length; } }

        // Seconds into the clip, before wrapping.
        float Raw
        {
            get
            {
                if (!m_Playing || m_Paused) return m_Base;
                float run = Now - m_Since - m_Delay;
                return run <= 0f ? m_Base : m_Base + run * Rate;
            }
        }

        void Rebase()
        {
            if (m_Playing && !m_Paused && Now - m_Since < m_Delay)
            {
                m_Delay -= Now - m_Since;
                m_Since = Now;
                return;
            }
            m_Base = Raw;
            m_Since = Now;
            m_Delay = 0f;
        }

        public bool isPlaying
        {
            get
            {
                if (Now < m_OneShotEnd) return true;
                if (!m_Playing || m_Paused || m_Clip == null) return false;
                return loop || Raw < Length;
            }
        }

        public float time
        {
            get
            {
                float len = Length;
                if (len <= 0f) return 0f;
                if (!m_Playing) return m_StartAt;
                float raw = Raw;
                if (loop) return raw % len;
                return raw < len ? raw : 0f;
            }
            set
            {
                float t = Mathf.Clamp(value, 0f, Length);
                if (!m_Playing) { m_StartAt = t; return; }
                Rebase();
                m_Base = loop || t < Length ? t : Length;
            }
        }

        public void Play() { PlayAfter(0f); }
        public void PlayDelayed(float delay) { PlayAfter(Math.Max(0f, delay)); }

        // Starts the clip from the beginning (or from a time set while stopped).
        void PlayAfter(float delay)
        {
            if (m_Clip == null) return;
            m_Base = m_StartAt;
            m_StartAt = 0f;
            m_Playing = true;
            m_Paused = false;
            m_Since = Now;
            m_Delay = delay;
        }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) return;
            float rate = Rate > 0f ? Rate : 1f;
            m_OneShotEnd = Math.Max(m_OneShotEnd, Now + clip.length / rate);
        }

        public void Stop()
        {
            m_Playing = m_Paused = false;
            m_Base = m_Delay = m_StartAt = 0f;
            m_OneShotEnd = float.NegativeInfinity;
        }

        public void Pause()
        {
            if (!m_Playing || m_Paused) return;
            Rebase();
            m_Paused = true;
        }

        public void UnPause()
        {
            if (!m_Paused) return;
            m_Paused = false;
            m_Since = Now;
        }

        void OnEnable()
        {
            if (playOnAwake && m_Clip != null) Play();
        }

        void OnDisable()
        {
            Stop();
        }
    }
}
