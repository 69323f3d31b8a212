/*
 * Reward UI reply: int contribute and resource levels, then two ItemAddInfoList lists, items and
 * dancegGroupReward, both starting empty rather than null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupWarOpenRewardUIRsp : ProtoBody
    {
        [ProtoMember(1)]
        public int contributeLevel;
        [ProtoMember(2)]
        public int resourceLevel;
        [ProtoMember(3)]
        public List<ItemAddInfoList> items = new List<ItemAddInfoList>();
        [ProtoMember(4)]
        public List<ItemAddInfoList> dancegGroupReward = new List<ItemAddInfoList>();
    }
}
