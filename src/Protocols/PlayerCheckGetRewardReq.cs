/*
 * Request pairing an EVipRewardType with an integer VIP level.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerCheckGetRewardReq : ProtoBody
    {
        [ProtoMember(1)]
        public EVipRewardType rewardType;

        [ProtoMember(2)]
        public int vipLevel;
    }
}
