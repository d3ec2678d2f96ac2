// Stand-in for Unity's UnityEngine.Time: a plain implementation so the game runs without the engine (every frame is 1/30 s).
namespace UnityEngine
{
    public static class Time
    {
        const float FrameLength = 1f / 30f;
        static double scaledSum, unscaledSum;

        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; } = FrameLength;
        public static float time => (float)scaledSum;
        public static float realtimeSinceStartup => (float)unscaledSum;
        public static int frameCount { get; private set; }

        internal static void Reset()
        {
            timeScale = 1f;
            deltaTime = FrameLength;
            scaledSum = unscaledSum = 0;
            frameCount = 0;
        }

        internal static void BeginFrame()
        {
            frameCount++;
            deltaTime = FrameLength * timeScale;
            scaledSum += deltaTime;
            // Unity's realtimeSinceStartup reads the real clock; here it only sums fixed frame
            // lengths, so it is tied to the frame count.
            unscaledSum += FrameLength;
        }
    }
}
