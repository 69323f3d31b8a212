/// <summary>
/// Five VIP advertisement kinds, numbered from zero in the order declared.
/// </summary>
public enum EVipAdType
{
    VipDiscount,
    VipExpPlus,
    VipTurntablePoint,
    VipWishPoolExtraTimes,
    VipDanceGroupGraffitiExtraTimes
}
