/*
 * Protobuf message body carrying the chosen role id and device OS.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SelectRoleReq : ProtoBody
    {
        [ProtoMember(1)]
        public ulong roleID;
        [ProtoMember(2)]
        public EDeviceOS os;
    }
}
