// Stand-in for UnityEngine.Random: one seedable generator (InitState), as Unity has.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static readonly object s_Lock = new object();
        static System.Random s_Rng = new System.Random();

        public static void InitState(int seed) { lock (s_Lock) s_Rng = new System.Random(seed); }

        // [0, 1], both ends included.
        public static float value { get { lock (s_Lock) return (float)(s_Rng.Next(0, 16777217) / 16777216.0); } }

        // min included, max included.
        public static float Range(float minInclusive, float maxInclusive) { return minInclusive + (maxInclusive - minInclusive) * value; }

        // min included, max excluded; max <= min gives min.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive <= minInclusive) return minInclusive;
            lock (s_Lock) return s_Rng.Next(minInclusive, maxExclusive);
        }

        // A uniformly random rotation.
        public static Quaternion rotation
        {
            get
            {
                double u1, u2, u3;
                lock (s_Lock) { u1 = s_Rng.NextDouble(); u2 = s_Rng.NextDouble(); u3 = s_Rng.NextDouble(); }
                double a = Math.Sqrt(1 - u1), b = Math.Sqrt(u1);
                return new Quaternion((float)(a * Math.Sin(2 * Math.PI * u2)), (float)(a * Math.Cos(2 * Math.PI * u2)),
                                      (float)(b * Math.Sin(2 * Math.PI * u3)), (float)(b * Math.Cos(2 * Math.PI * u3)));
            }
        }
    }
}
