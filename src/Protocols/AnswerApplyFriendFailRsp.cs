/*
 * Reply message carrying only an error code, serialized as protobuf field 1.
 */
using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class AnswerApplyFriendFailRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID error;
    }
}
