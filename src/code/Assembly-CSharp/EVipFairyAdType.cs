/// <summary>
/// Kinds of VIP fairy ad, implicitly numbered from VipElfSecretaryDiscountLimit at zero to
/// VipGodBless at five.
/// </summary>
internal enum EVipFairyAdType
{
    VipElfSecretaryDiscountLimit,
    VipWishAddIntimacy,
    VipKeepDanceGroupPoint,
    VipDanceGroupDevoteAddition,
    VipDanceGroupShopDiscount,
    VipGodBless
}
