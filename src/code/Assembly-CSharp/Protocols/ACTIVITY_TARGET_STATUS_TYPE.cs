/*
 * Byte-sized activity target status, numbered from UNOPENED at zero to CLAIMED at three.
 */
namespace Protocols
{
    public enum ACTIVITY_TARGET_STATUS_TYPE : byte
    {
        UNOPENED,
        NOTCOMPLETED,
        COMPLETED,
        CLAIMED
    }
}
