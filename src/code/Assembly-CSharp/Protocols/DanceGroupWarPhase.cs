/*
 * Dance group war phases, numbered from UnOpened at zero to Closed at five in declared order.
 */
namespace Protocols
{
    public enum DanceGroupWarPhase
    {
        UnOpened,
        Enroll,
        Prepare,
        PrepareFinished,
        Start,
        Closed
    }
}
