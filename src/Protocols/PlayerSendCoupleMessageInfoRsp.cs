/*
 * Protobuf message body returning an error code, the couple id, a CoupleMsgItem and a count of
 * messages remaining.
 */
using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerSendCoupleMessageInfoRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID errorCode;
        [ProtoMember(2)]
        public ulong coupleId;
        [ProtoMember(3)]
        public Protocols.CoupleMsgItem msgItem;
        [ProtoMember(4)]
        public int msgNumRemaining;
    }
}
