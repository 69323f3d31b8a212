/*
 * Shopping street statuses starting at one: UnAvaliable, then Avaliable, then Claimed at three.
 */
namespace Protocols
{
    public enum ShoppingStreetStatus
    {
        UnAvaliable = 1,
        Avaliable,
        Claimed
    }
}
