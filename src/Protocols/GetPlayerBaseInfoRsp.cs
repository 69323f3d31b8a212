/*
 * Protobuf reply with an errorCode and a PlayerBaseInfo, which is null when omitted.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetPlayerBaseInfoRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID errorCode;

        [ProtoMember(2)]
        public PlayerBaseInfo info;
    }
}
