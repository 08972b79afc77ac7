// Stand-in for the Unity engine API (UnityEngine), written for this project: not Unity's code.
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
    }
}
