/*
 * Reward request by activity, entry id and goods id; isFree is sent as an int, not a bool.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityCrazyRewardReq : ProtoBody
    {
        [ProtoMember(1)]
        public int activityId;

        [ProtoMember(2)]
        public int id;

        [ProtoMember(3)]
        public int goodsId;

        [ProtoMember(4)]
        public int isFree;
    }
}
