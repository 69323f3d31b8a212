/*
 * Protobuf message body whose only field is a ushort error code.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SelectRoleRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ushort errorCode;
    }
}
