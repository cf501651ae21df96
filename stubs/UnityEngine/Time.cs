// Unity stand-in: Time (advanced by Engine.Step by a fixed frame step).
namespace UnityEngine
{
    public static class Time
    {
        static double now;

        public static float time => (float)now;
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float step)
        {
            frameCount++;
            deltaTime = step;
            now += step;
        }

        internal static void Reset() { now = 0; deltaTime = 0; frameCount = 0; }
    }
}
