/*
 * Wedding scene types: None is zero and Normal is one.
 */
namespace Protocols
{
    public enum EWeddingSceneType
    {
        None,
        Normal
    }
}
