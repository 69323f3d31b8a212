/*
 * Broadcast reach options from None at zero through DanceGroup at six, with Max last at seven.
 */
namespace Protocols
{
    public enum EBroadcastRange
    {
        None,
        Private,
        Room,
        City,
        GameLine,
        World,
        DanceGroup,
        Max
    }
}
