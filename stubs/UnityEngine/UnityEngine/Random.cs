/*
 * Wraps System.Random, reseeded whenever seed is set.
 */
namespace UnityEngine
{
    public static class Random
    {
        private static int s_Seed = System.Environment.TickCount;
        private static System.Random s_Random = new System.Random(s_Seed);

        public static int seed
        {
            get { return s_Seed; }
            set { s_Seed = value; s_Random = new System.Random(value); }
        }

        public static int Range(int min, int max) => max > min ? s_Random.Next(min, max) : min;
        public static float Range(float min, float max) => min + (float)s_Random.NextDouble() * (max - min);
        public static int RandomRange(int min, int max) => Range(min, max);
        public static float RandomRange(float min, float max) => Range(min, max);
    }
}
