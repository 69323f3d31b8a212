/*
 * Rank kinds from CONSUME at one to ENVELOPE at seven, with MAX at eight; no member is zero.
 */
namespace Protocols
{
    public enum RANK_TYPE
    {
        CONSUME = 1,
        CONTRIBUTE,
        HORN,
        POPULARITY,
        EXP,
        COUPLE,
        ENVELOPE,
        MAX
    }
}
