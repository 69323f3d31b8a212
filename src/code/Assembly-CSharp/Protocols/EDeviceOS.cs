/*
 * Device OS kinds: None is zero and PC is one, through WP at five.
 */
namespace Protocols
{
    public enum EDeviceOS
    {
        None,
        PC,
        MAC,
        Android,
        IOS,
        WP
    }
}
