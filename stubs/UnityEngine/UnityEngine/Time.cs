/*
 * Time values are fields a host loop advances.
 */
using System.Diagnostics;

namespace UnityEngine
{
    public static class Time
    {
        internal static int s_FrameCount;
        internal static float s_Time;
        internal static float s_DeltaTime;
        private static readonly Stopwatch s_Clock = Stopwatch.StartNew();

        public static float time => s_Time;
        public static float deltaTime => s_DeltaTime;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount => s_FrameCount;
        public static float realtimeSinceStartup => (float)s_Clock.Elapsed.TotalSeconds;
    }
}
