/*
 * Byte-sized dance group status: None is zero, Normal is one and Dismissing is two.
 */
namespace Protocols
{
    public enum DanceGroupStatus : byte
    {
        None,
        Normal,
        Dismissing
    }
}
