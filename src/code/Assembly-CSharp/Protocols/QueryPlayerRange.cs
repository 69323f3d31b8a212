/*
 * Player query ranges: NotInAnyScene is zero, InLobby is one and All is two.
 */
namespace Protocols
{
    public enum QueryPlayerRange
    {
        NotInAnyScene,
        InLobby,
        All
    }
}
