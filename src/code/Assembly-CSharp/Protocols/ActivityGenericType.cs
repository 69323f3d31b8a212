/*
 * Generic activity kinds, numbered from Sign at zero to BlessForCouple at six in declared order.
 */
namespace Protocols
{
    public enum ActivityGenericType
    {
        Sign,
        CompleteQuest,
        VipDailyReward,
        ShoppingStreatReward,
        DanceGroupDoodle,
        PopularityAdd,
        BlessForCouple
    }
}
