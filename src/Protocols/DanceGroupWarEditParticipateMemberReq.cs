/*
 * Request setting a boolean participate flag for one ulong role id.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupWarEditParticipateMemberReq : ProtoBody
    {
        [ProtoMember(1)]
        public ulong roleId;
        [ProtoMember(2)]
        public bool participate;
    }
}
