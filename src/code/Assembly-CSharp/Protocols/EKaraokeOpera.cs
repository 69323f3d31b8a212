/*
 * Karaoke mode operations, numbered from None at zero to LongDoubleDirection at four.
 */
namespace Protocols
{
    public enum EKaraokeOpera
    {
        None,
        SingleDirection,
        DoubleDirection,
        LongSingleDirection,
        LongDoubleDirection
    }
}
