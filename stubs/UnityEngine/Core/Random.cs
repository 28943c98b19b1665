// Stand-in for the Unity engine (UnityEngine): seeded random numbers.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        public static void InitState(int seed) => rng = new System.Random(seed);

        // min inclusive, max exclusive (min when max <= min).
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);

        // min and max inclusive.
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
    }
}
