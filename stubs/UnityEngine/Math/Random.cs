// Part of the headless Unity engine stand-in: UnityEngine.Random, written from the callers.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random generator = new System.Random();
        static readonly object gate = new object();

        public static void InitState(int seed)
        {
            lock (gate) generator = new System.Random(seed);
        }

        static double Next01()
        {
            lock (gate) return generator.NextDouble();
        }

        // 0 to 1, both ends possible.
        public static float value { get { return (float)Next01(); } }

        // min to max, both ends possible.
        public static float Range(float min, float max)
        {
            return min + (max - min) * (float)Next01();
        }

        // min up to but not including max; min when they are equal; (max, min] when max is below min.
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            int k;
            lock (gate)
            {
                if (min < max) return generator.Next(min, max);
                k = (int)(generator.NextDouble() * ((long)min - max));
            }
            return min - k;
        }

        // A rotation picked uniformly from all rotations.
        public static Quaternion rotation
        {
            get
            {
                double u1 = Next01(), u2 = Next01(), u3 = Next01();
                double a = Math.Sqrt(1 - u1), b = Math.Sqrt(u1);
                return new Quaternion(
                    (float)(a * Math.Sin(2 * Math.PI * u2)),
                    (float)(a * Math.Cos(2 * Math.PI * u2)),
                    (float)(b * Math.Sin(2 * Math.PI * u3)),
                    (float)(b * Math.Cos(2 * Math.PI * u3)));
            }
        }
    }
}
