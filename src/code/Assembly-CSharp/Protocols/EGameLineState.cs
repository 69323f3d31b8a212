/*
 * Game line load states: None, Full, Normal and Idle, numbered zero to three.
 */
namespace Protocols
{
    public enum EGameLineState
    {
        None,
        Full,
        Normal,
        Idle
    }
}
