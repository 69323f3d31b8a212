/*
 * Payment kinds, numbered from None at zero to CurrencyG at three in declared order.
 */
namespace Protocols
{
    public enum EPayType
    {
        None,
        CouponOrCurrencyM,
        CurrencyM,
        CurrencyG
    }
}
