/*
 * Claims a reward by activityId and targetId, sent as tags 1 and 2.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityClaimRewardReq : ProtoBody
    {
        [ProtoMember(1)]
        public int activityId;

        [ProtoMember(2)]
        public int targetId;
    }
}
