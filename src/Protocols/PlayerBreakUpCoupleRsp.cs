using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerBreakUpCoupleRsp : ProtoBody
    {
        [ProtoMember(21)]
        public ErrorID errorCode;
        [ProtoMember(22)]
        public Protocols.CoupleMsgItem msgItem;
    }
}
