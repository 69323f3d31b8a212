/*
 * Protobuf struct with the role id as field 1 and the role name as field 2.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public struct RoleInfo4ClientChosen
    {
        [ProtoMember(1)]
        public ulong roleID;
        [ProtoMember(2)]
        public string roleName;
    }
}
