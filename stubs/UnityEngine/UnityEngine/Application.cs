using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        private static string s_DataPath;
        private static string s_PersistentDataPath;
        private static string s_StreamingAssetsPath;

        /// <summary>
        /// Settable here and guessed from the host OS; in Unity it is read-only.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// Fixed true; Unity gives false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying => true;

        public static string dataPath
        {
            get { return s_DataPath ?? Path.Combine(AppContext.BaseDirectory, "Game_Data").Replace('\\', '/'); }
            set { s_DataPath = value; }
        }

        public static string persistentDataPath
        {
            get
            {
                string p = s_PersistentDataPath ?? Path.Combine(AppContext.BaseDirectory, "PersistentData").Replace('\\', '/');
                Directory.CreateDirectory(p);
                return p;
            }
            set { s_PersistentDataPath = value; }
        }

        public static string streamingAssetsPath
        {
            get { return s_StreamingAssetsPath ?? dataPath + "/StreamingAssets"; }
            set { s_StreamingAssetsPath = value; }
        }

        public static void LoadLevel(string name) { UnityHost.LoadScene(name, false, false); }
        public static AsyncOperation LoadLevelAsync(string name) => UnityHost.LoadScene(name, false, true);
        public static AsyncOperation LoadLevelAdditiveAsync(string name) => UnityHost.LoadScene(name, true, true);
    }
}
