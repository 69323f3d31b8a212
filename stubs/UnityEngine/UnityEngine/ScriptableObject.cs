/*
 * Nothing beyond Object.
 */
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }
}
