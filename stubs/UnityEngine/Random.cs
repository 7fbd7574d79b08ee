// Stand-in for Unity's Random (UnityEngine): System.Random, seedable by InitState.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random _rnd = new System.Random();

        public static void InitState(int seed) { _rnd = new System.Random(seed); }
        public static int Range(int min, int max) { return max <= min ? min : _rnd.Next(min, max); }
        /// <summary>
        /// Never returns max, unlike Unity, whose float Range includes it.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)_rnd.NextDouble() * (max - min); }
    }
}
