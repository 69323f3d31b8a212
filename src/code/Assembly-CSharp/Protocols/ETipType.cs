/*
 * Tip display kinds: Announce is zero, Tieshi is one and Bubble is two.
 */
namespace Protocols
{
    public enum ETipType
    {
        Announce,
        Tieshi,
        Bubble
    }
}
