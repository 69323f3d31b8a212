/*
 * Notification whose single field is a CoupleMsgItem.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerBreakUpCoupleNtf : ProtoBody
    {
        [ProtoMember(1)]
        public Protocols.CoupleMsgItem msgItem;
    }
}
