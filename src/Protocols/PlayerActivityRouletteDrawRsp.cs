/*
 * Returns an ErrorID, a list of ERltRewardType values and a list of ItemAddInfo rewards, each kept
 * as its own protobuf field.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityRouletteDrawRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID errorCode;

        [ProtoMember(2)]
        public List<ERltRewardType> rewardTypeList = new List<ERltRewardType>();

        [ProtoMember(3)]
        public List<ItemAddInfo> rewardList = new List<ItemAddInfo>();
    }
}
