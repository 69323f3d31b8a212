/*
 * Request naming a group id, a ulong id and an EDGJob value.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerChangeMemberJobReq : ProtoBody
    {
        [ProtoMember(1)]
        public uint GroupId;
        [ProtoMember(2)]
        public ulong id;
        [ProtoMember(3)]
        public EDGJob job;
    }
}
