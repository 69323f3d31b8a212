/*
 * VIP due-time states: None, OverDue, LessThanOneDay and LessThanThreeDay, numbered zero to three.
 */
namespace Protocols
{
    public enum EVipDueTimeState
    {
        None,
        OverDue,
        LessThanOneDay,
        LessThanThreeDay
    }
}
