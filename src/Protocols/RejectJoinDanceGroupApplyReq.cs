/*
 * Protobuf message body naming a dance group id and a role id.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class RejectJoinDanceGroupApplyReq : ProtoBody
    {
        [ProtoMember(1)]
        public uint GroupId;
        [ProtoMember(2)]
        public ulong RoleId;
    }
}
