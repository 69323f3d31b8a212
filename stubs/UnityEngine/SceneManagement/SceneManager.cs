/*
 * Empty here, while Unity's SceneManager loads scenes and reports the active one.
 */
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
