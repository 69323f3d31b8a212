/*
 * Contract for a game item entry, with read-write integer id, count and duration.
 */
namespace Protocols
{
    public interface ICommonGameItem
    {
        int ItemId { get; set; }
        int ItemCount { get; set; }
        int ItemDuration { get; set; }
    }
}
