using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { UnityHost.LogOut.WriteLine(message); }
        /// <summary>
        /// Unlike Unity, warnings and errors carry a text prefix.
        /// </summary>
        public static void LogWarning(object message) { UnityHost.LogOut.WriteLine("Warning: " + message); }
        public static void LogError(object message) { UnityHost.LogErr.WriteLine("Error: " + message); }

        public static void LogException(Exception exception)
        {
            UnityHost.LogErr.WriteLine("Exception: " + exception);
        }
    }
}
