using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerBreakUpCoupleNtf : ProtoBody
    {
        [ProtoMember(21)]
        public Protocols.CoupleMsgItem msgItem;
    }
}
