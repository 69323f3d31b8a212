/*
 * VIP reward kinds: EveryDay is zero and UpGrade is one.
 */
namespace Protocols
{
    public enum EVipRewardType
    {
        EveryDay,
        UpGrade
    }
}
