/*
 * Byte-sized activity status, numbered from DELETED at zero to CLOSED at three.
 */
namespace Protocols
{
    public enum ACTIVITY_STATUS_TYPE : byte
    {
        DELETED,
        UNOPENED,
        OPENING,
        CLOSED
    }
}
