// Stand-in for the engine's Random: seedable random numbers (backed by System.Random) with the engine's ranges.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random rng = new System.Random();

        // Restarts the sequence from seed, so that a run can be repeated.
        public static void InitState(int seed) { rng = new System.Random(seed); }

        // A float in 0..1, both ends included.
        public static float value => (float)(rng.Next() / (double)(int.MaxValue - 1));

        // A float between min and max, both ends included.
        public static float Range(float min, float max) => min + (max - min) * value;

        // An int from min (included) to max (excluded); min when they are equal; in (max, min] when max < min.
        public static int Range(int min, int max)
        {
            if (min < max) return (int)(min + rng.NextInt64((long)max - min));
            if (min > max) return (int)(min - rng.NextInt64((long)min - max));
            return min;
        }
    }
}
