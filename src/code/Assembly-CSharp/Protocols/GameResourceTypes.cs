/*
 * Short-typed resource kinds: None is zero, one to four are currencies, coupon and discount limit,
 * RoleExp is ten, and the dance group resources run from 101 to 105.
 */
namespace Protocols
{
    public enum GameResourceTypes : short
    {
        None,
        CurrencyG,
        CurrencyM,
        Coupon,
        VipDiscountLimit,
        RoleExp = 10,
        DanceGroupHonour = 101,
        DanceGroupBoom,
        DanceGroupExploit,
        DanceGroupResource,
        DanceGroupMemberContribution
    }
}
