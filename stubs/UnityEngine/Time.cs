// Stand-in for Unity's Time (UnityEngine): simulated clock advanced by Engine.Step.
namespace UnityEngine
{
    public static class Time
    {
        private static double _time;
        public static float time { get { return (float)_time; } }
        public static float deltaTime { get; private set; }
        /// <summary>
        /// Fixed at 1, unlike Unity, where scripts can set it.
        /// </summary>
        public static float timeScale { get; } = 1f;
        internal static int frameCount;

        internal static void Advance(float dt)
        {
            deltaTime = dt * timeScale;
            _time += deltaTime;
            frameCount++;
        }

        internal static void Clear() { _time = deltaTime = 0; frameCount = 0; }
    }
}
