/*
 * Reports the claim's ErrorID and repeats targetId, but does not repeat activityId.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityClaimRewardRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID errorId;

        [ProtoMember(2)]
        public int targetId;
    }
}
