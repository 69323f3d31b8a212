/*
 * Time units: HOUR is zero, then DAY and WEEK, with MONTH at three.
 */
namespace Protocols
{
    public enum TIME_TYPE
    {
        HOUR,
        DAY,
        WEEK,
        MONTH
    }
}
