/*
 * Player info kinds: None, SystemSetting, Attr and Buff, numbered zero to three.
 */
namespace Protocols
{
    public enum EPlayerInfoType
    {
        None,
        SystemSetting,
        Attr,
        Buff
    }
}
