/*
 * Response nesting the PlayerCheckGetRewardReq alongside an isReward flag.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerCheckGetRewardRsp : ProtoBody
    {
        [ProtoMember(1)]
        public PlayerCheckGetRewardReq req;

        [ProtoMember(2)]
        public bool isReward;
    }
}
