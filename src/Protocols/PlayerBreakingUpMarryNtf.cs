/*
 * Notification carrying the same unsigned countdown field as PlayerBreakUpMarryNtf.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerBreakingUpMarryNtf : ProtoBody
    {
        [ProtoMember(1)]
        public uint breakUpMarryCountDown;
    }
}
