/*
 * Protobuf message body whose only field is the ErrorID result.
 */
using ProtoBuf;
using Protocols.Error;

namespace Protocols
{
    [ProtoContract]
    public class SendMailRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID error;
    }
}
