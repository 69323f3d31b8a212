using ProtoBuf;
using Protocols.Error;

namespace Protocols
{
    [ProtoContract]
    public class PlayerBreakUpCoupleRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID errorCode;
        [ProtoMember(2)]
        public CoupleMsgItem msgItem;
    }
}
