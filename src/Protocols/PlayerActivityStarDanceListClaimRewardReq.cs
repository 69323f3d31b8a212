/*
 * Claim request with an activityId and an int arg that the reply also carries.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityStarDanceListClaimRewardReq : ProtoBody
    {
        [ProtoMember(1)]
        public int activityId;

        [ProtoMember(2)]
        public int arg;
    }
}
