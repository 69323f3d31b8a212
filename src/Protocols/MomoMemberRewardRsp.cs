/*
 * Reply with an ErrorID, the embedded request and an isReward flag for the outcome.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class MomoMemberRewardRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID errorCode;

        [ProtoMember(2)]
        public MomoMemberRewardReq req;

        [ProtoMember(3)]
        public bool isReward;
    }
}
