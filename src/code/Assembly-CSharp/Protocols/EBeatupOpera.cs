/*
 * Beatup mode operations: None, SingleClick and LongPress, numbered zero to two.
 */
namespace Protocols
{
    public enum EBeatupOpera
    {
        None,
        SingleClick,
        LongPress
    }
}
