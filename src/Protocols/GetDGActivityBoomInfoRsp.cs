using System.Collections.Generic;
using ProtoBuf;
using Protocols.Error;

namespace Protocols
{
    [ProtoContract]
    public class GetDGActivityBoomInfoRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID Error;
        [ProtoMember(2)]
        public List<DGActivityBoomStageRewardItemBody> RewardSet = new List<DGActivityBoomStageRewardItemBody>();
    }
}
