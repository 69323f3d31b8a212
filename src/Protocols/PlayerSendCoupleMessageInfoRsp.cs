using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerSendCoupleMessageInfoRsp : ProtoBody
    {
        [ProtoMember(21)]
        public ErrorID errorCode;
        [ProtoMember(22)]
        public ulong coupleId;
        [ProtoMember(23)]
        public Protocols.CoupleMsgItem msgItem;
        [ProtoMember(24)]
        public int msgNumRemaining;
    }
}
