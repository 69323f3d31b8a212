/*
 * Relation kinds: None is zero, then Friend and Black, with Stranger at three.
 */
namespace Protocols
{
    public enum ERelationType
    {
        None,
        Friend,
        Black,
        Stranger
    }
}
