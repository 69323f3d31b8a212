/*
 * Position states: None is zero, then Male and Female, with Closed at three.
 */
namespace Protocols
{
    public enum EPositionState
    {
        None,
        Male,
        Female,
        Closed
    }
}
