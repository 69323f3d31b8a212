/*
 * Dance group bonus kinds: None, ShopDiscount, KeepDanceGroupPoint and DevoteAddition, numbered
 * zero to three.
 */
namespace Protocols
{
    public enum EDanceGroupExtraType
    {
        None,
        ShopDiscount,
        KeepDanceGroupPoint,
        DevoteAddition
    }
}
