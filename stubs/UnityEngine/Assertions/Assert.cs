namespace UnityEngine.Assertions
{
    public static class Assert
    {
        public static void IsTrue(bool condition) { if (!condition) Debug.LogError("Assertion failed"); }
        public static void IsTrue(bool condition, string message) { if (!condition) Debug.LogError("Assertion failed: " + message); }
        public static void IsNotNull(object value) { if (value == null || value is Object o && o == null) Debug.LogError("Assertion failed: value is null"); }
    }
}
