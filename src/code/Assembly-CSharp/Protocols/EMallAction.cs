/*
 * Mall action kinds, numbered from None at zero to ObtainItem at nine in declared order.
 */
namespace Protocols
{
    public enum EMallAction
    {
        None,
        Buy,
        PlayerGive,
        AskFor,
        SystemGive,
        OpenMall,
        CloseMall,
        PutOnGoods,
        PullOffGoods,
        ObtainItem
    }
}
