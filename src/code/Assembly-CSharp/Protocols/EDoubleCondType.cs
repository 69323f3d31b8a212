/*
 * Double-condition kinds, numbered from None at zero to DanceGroup at five in declared order.
 */
namespace Protocols
{
    public enum EDoubleCondType
    {
        None,
        DoubleDate,
        VIP,
        Couple,
        Married,
        DanceGroup
    }
}
