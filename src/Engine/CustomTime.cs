namespace LorriDex.Engine
{
    /// <summary>
    /// Unity's frame time, taken once per frame; a second Update in the same frame changes nothing.
    /// </summary>
    public static class CustomTime
    {
        private static int frame = -1;
        private static float deltaTime;
        private static float time;

        /// <summary>
        /// Seconds since the last frame.
        /// </summary>
        public static float DeltaTime { get { Update(); return deltaTime; } }

        /// <summary>
        /// Seconds since the start of the game.
        /// </summary>
        public static float Time { get { Update(); return time; } }

        /// <summary>
        /// Takes this frame's time from Unity.
        /// </summary>
        public static void Update()
        {
            if (frame == UnityEngine.Time.frameCount) return;
            frame = UnityEngine.Time.frameCount;
            deltaTime = UnityEngine.Time.deltaTime;
            time = UnityEngine.Time.time;
        }
    }
}
