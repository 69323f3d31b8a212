/*
 * Empty here, while Unity's Assert offers checks such as IsTrue and AreEqual.
 */
namespace UnityEngine.Assertions
{
    public static class Assert
    {
    }
}
