/*
 * Protobuf message body whose only field is the error code.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerShareRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID errorCode;
    }
}
