/*
 * Protobuf message body whose single Result field is an ErrorID.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ResetQuestRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID Result;
    }
}
