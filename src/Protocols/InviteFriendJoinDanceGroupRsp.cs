/*
 * Reply that carries only an ErrorID outcome, serialized as protobuf field 1.
 */
using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class InviteFriendJoinDanceGroupRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID Error;
    }
}
