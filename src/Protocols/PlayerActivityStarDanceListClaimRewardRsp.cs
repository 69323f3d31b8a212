/*
 * Returns an ErrorID, the arg, a rank, a dance group name and the reward items, in a list that is
 * initialized empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityStarDanceListClaimRewardRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID errCode;

        [ProtoMember(2)]
        public int arg;

        [ProtoMember(3)]
        public int rank;

        [ProtoMember(4)]
        public string danceGroupName;

        [ProtoMember(5)]
        public List<ItemAddInfo> rewards = new List<ItemAddInfo>();
    }
}
