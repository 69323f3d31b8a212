/*
 * Protobuf message body with a ushort error code, the role id, and a map, initialized empty, from
 * EPlayerInfoType to nested ProtoBody values.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class RoleLoginNtf : ProtoBody
    {
        [ProtoMember(1)]
        public ushort errorCode;
        [ProtoMember(2)]
        public ulong roleId;
        [ProtoMember(3)]
        public Dictionary<EPlayerInfoType, ProtoBody> infos = new Dictionary<EPlayerInfoType, ProtoBody>();
    }
}
