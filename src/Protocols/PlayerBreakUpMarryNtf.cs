/*
 * Notification carrying a single unsigned break-up countdown value.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerBreakUpMarryNtf : ProtoBody
    {
        [ProtoMember(1)]
        public uint breakUpMarryCountDown;
    }
}
