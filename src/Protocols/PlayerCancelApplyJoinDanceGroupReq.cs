/*
 * Request naming a dance group by its unsigned id.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerCancelApplyJoinDanceGroupReq : ProtoBody
    {
        [ProtoMember(1)]
        public uint id;
    }
}
