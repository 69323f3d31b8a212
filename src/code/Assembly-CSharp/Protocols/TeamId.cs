/*
 * Team ids: None is zero, Team1 is one, Team2 is two and Count is three.
 */
namespace Protocols
{
    public enum TeamId
    {
        None,
        Team1,
        Team2,
        Count
    }
}
