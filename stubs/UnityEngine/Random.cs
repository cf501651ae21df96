// Unity stand-in: Random (Range: ints with max exclusive, floats with max inclusive)
namespace UnityEngine
{
    public static class Random
    {
        static System.Random generator = new System.Random();

        // A fixed sequence from here on (the tests start each run of the game from one seed).
        public static void InitState(int seed) => generator = new System.Random(seed);

        public static int Range(int minInclusive, int maxExclusive)
        {
            // Unity returns min when max <= min.
            if (maxExclusive <= minInclusive) return minInclusive;
            return generator.Next(minInclusive, maxExclusive);
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            // NextDouble never returns 1, so this never gives maxInclusive, unlike Unity, whose
            // float Range can return max.
            return minInclusive + (float)generator.NextDouble() * (maxInclusive - minInclusive);
        }
    }
}
