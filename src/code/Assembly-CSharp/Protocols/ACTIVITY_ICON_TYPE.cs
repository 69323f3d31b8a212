/*
 * Activity icon kinds starting at one: DOUBLE_WEEKEND is one and SEVENDAY_CARNIVAL is two.
 */
namespace Protocols
{
    public enum ACTIVITY_ICON_TYPE
    {
        DOUBLE_WEEKEND = 1,
        SEVENDAY_CARNIVAL
    }
}
