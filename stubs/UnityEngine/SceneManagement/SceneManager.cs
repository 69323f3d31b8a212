namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static string s_ActiveScene = "";

        public static void LoadScene(string sceneName) { UnityHost.LoadScene(sceneName, false, false); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { UnityHost.LoadScene(sceneName, mode == LoadSceneMode.Additive, false); }
        public static AsyncOperation LoadSceneAsync(string sceneName) => UnityHost.LoadScene(sceneName, false, true);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => UnityHost.LoadScene(sceneName, mode == LoadSceneMode.Additive, true);
    }

    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }
}
