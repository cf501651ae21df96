// Unity stand-in: Random (Range: ints with max exclusive, floats with max inclusive)
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        public static int Range(int minInclusive, int maxExclusive)
        {
            // Unity returns min when max <= min.
            if (maxExclusive <= minInclusive) return minInclusive;
            return generator.Next(minInclusive, maxExclusive);
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (float)generator.NextDouble() * (maxInclusive - minInclusive);
        }
    }
}
