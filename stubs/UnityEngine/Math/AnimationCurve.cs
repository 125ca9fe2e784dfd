// Part of the headless Unity engine stand-in: AnimationCurve and Keyframe, written from the callers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        float m_Time;
        float m_Value;
        float m_InTangent;
        float m_OutTangent;

        public Keyframe(float time, float value) { m_Time = time; m_Value = value; m_InTangent = 0f; m_OutTangent = 0f; }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            m_Time = time; m_Value = value; m_InTangent = inTangent; m_OutTangent = outTangent;
        }

        public float time { get { return m_Time; } set { m_Time = value; } }
        public float value { get { return m_Value; } set { m_Value = value; } }
        public float inTangent { get { return m_InTangent; } set { m_InTangent = value; } }
        public float outTangent { get { return m_OutTangent; } set { m_OutTangent = value; } }
    }

    // Keys kept in time order; before the first key and after the last the curve holds their values.
    [Serializable]
    public class AnimationCurve
    {
        List<Keyframe> m_Curve = new List<Keyframe>();

        public AnimationCurve() { }

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public Keyframe[] keys
        {
            get { return m_Curve.ToArray(); }
            set
            {
                m_Curve = new List<Keyframe>(value ?? new Keyframe[0]);
                m_Curve.Sort((p, q) => p.time.CompareTo(q.time));
            }
        }

        public int length { get { return m_Curve.Count; } }

        // Adds a key with smooth tangents worked out from its neighbours; -1 if a key already sits at that time.
        public int AddKey(float time, float value)
        {
            int index = 0;
            while (index < m_Curve.Count && m_Curve[index].time < time) index++;
            if (index < m_Curve.Count && m_Curve[index].time == time) return -1;
            m_Curve.Insert(index, new Keyframe(time, value));
            float slope = SmoothSlope(index);
            m_Curve[index] = new Keyframe(time, value, slope, slope);
            return index;
        }

        float SmoothSlope(int index)
        {
            Keyframe key = m_Curve[index];
            bool hasPrev = index > 0, hasNext = index < m_Curve.Count - 1;
            if (hasPrev && hasNext)
            {
                Keyframe prev = m_Curve[index - 1], next = m_Curve[index + 1];
                return 0.5f * (Slope(prev, key) + Slope(key, next));
            }
            if (hasPrev) return Slope(m_Curve[index - 1], key);
            if (hasNext) return Slope(key, m_Curve[index + 1]);
            return 0f;
        }

        static float Slope(Keyframe a, Keyframe b)
        {
            float dt = b.time - a.time;
            return dt != 0f ? (b.value - a.value) / dt : 0f;
        }

        // Cubic Hermite between neighbouring keys, using the out tangent of the left key and the
        // in tangent of the right one; an infinite tangent holds the left value (a step).
        public float Evaluate(float time)
        {
            int count = m_Curve.Count;
            if (count == 0) return 0f;
            if (count == 1 || time <= m_Curve[0].time) return m_Curve[0].value;
            if (time >= m_Curve[count - 1].time) return m_Curve[count - 1].value;
            int i = 1;
            while (m_Curve[i].time < time) i++;
            Keyframe k0 = m_Curve[i - 1], k1 = m_Curve[i];
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;
            float dt = k1.time - k0.time;
            float s = (time - k0.time) / dt;
            float s2 = s * s, s3 = s2 * s;
            float h00 = 2f * s3 - 3f * s2 + 1f;
            float h10 = s3 - 2f * s2 + s;
            float h01 = -2f * s3 + 3f * s2;
            float h11 = s3 - s2;
            return h00 * k0.value + h10 * k0.outTangent * dt + h01 * k1.value + h11 * k1.inTangent * dt;
        }
    }
}
