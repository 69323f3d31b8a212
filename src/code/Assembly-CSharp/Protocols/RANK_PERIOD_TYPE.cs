/*
 * Rank periods starting at one: LASTWEEK is one, CURRWEEK is two and TOTAL is three.
 */
namespace Protocols
{
    public enum RANK_PERIOD_TYPE
    {
        LASTWEEK = 1,
        CURRWEEK,
        TOTAL
    }
}
