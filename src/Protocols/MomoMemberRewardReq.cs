/*
 * Reward request that carries a member type plus puid and token strings.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class MomoMemberRewardReq : ProtoBody
    {
        [ProtoMember(1)]
        public EMomoMemberType memberType;
        [ProtoMember(2)]
        public string puid;
        [ProtoMember(3)]
        public string token;
    }
}
