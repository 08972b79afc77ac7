// Stand-in for the Unity engine API (UnityEngine), written for this project: not Unity's code.
using System;

namespace UnityEngine
{
    /// <summary>Deterministic random source (seed 0 at start; the runtime calls InitState(0) on reset).</summary>
    public static class Random
    {
        private static System.Random rng = new System.Random(0);

        public static void InitState(int seed) { rng = new System.Random(seed); }

        /// <summary>Float in [0, 1], both ends inclusive.</summary>
        public static float value => (float)(rng.Next(0, int.MaxValue) / (double)(int.MaxValue - 1));

        /// <summary>Float in [min, max], both ends inclusive.</summary>
        public static float Range(float min, float max) => min + (max - min) * value;

        /// <summary>Int in [min, max); returns min when max &lt;= min.</summary>
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);

        private static float Signed() => value * 2f - 1f;

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    var v = new Vector3(Signed(), Signed(), Signed());
                    if (v.sqrMagnitude <= 1f) return v;
                }
            }
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                while (true)
                {
                    var v = new Vector2(Signed(), Signed());
                    if (v.sqrMagnitude <= 1f) return v;
                }
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                while (true)
                {
                    var v = new Vector3(Signed(), Signed(), Signed());
                    float s = v.sqrMagnitude;
                    if (s > 1e-6f && s <= 1f) return v / (float)Math.Sqrt(s);
                }
            }
        }
    }
}
