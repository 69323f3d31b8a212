/*
 * Bubble mode input operations, numbered from None at zero to LongClickDown at five.
 */
namespace Protocols
{
    public enum EBubbleOpera
    {
        None,
        SingleHit,
        MultiHit,
        ShortSlip,
        LongSlip,
        LongClickDown
    }
}
