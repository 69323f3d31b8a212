/*
 * Firework levels: Free is zero, Normal is one and Advance is two.
 */
namespace Protocols
{
    public enum EFireWorkLevel
    {
        Free,
        Normal,
        Advance
    }
}
