// Stand-in for Unity's UnityEngine.Random: random numbers from one shared generator.
namespace UnityEngine
{
    public static class Random
    {
        private static readonly System.Random s_Generator = new System.Random();

        // An int from minInclusive up to but not including maxExclusive (minInclusive when the range is empty).
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive <= minInclusive)
            {
                return minInclusive;
            }
            return s_Generator.Next(minInclusive, maxExclusive);
        }

        // A float from minInclusive to maxInclusive.
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (float)s_Generator.NextDouble() * (maxInclusive - minInclusive);
        }
    }
}
