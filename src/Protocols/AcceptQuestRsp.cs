/*
 * Reply message holding one error code, serialized as protobuf field 1.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class AcceptQuestRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID Result;
    }
}
