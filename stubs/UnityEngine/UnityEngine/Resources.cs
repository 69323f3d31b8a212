namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path) => Placeholders.Asset(path.Substring(path.LastIndexOf('/') + 1), typeof(GameObject));
    }
}
