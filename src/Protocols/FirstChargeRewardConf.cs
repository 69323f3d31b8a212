/*
 * Protobuf-serializable StaticData configuration for a first-charge activity: an id, a begin and
 * end time, display strings and separate male and female reward item strings.
 */
using System;
using ProtoBuf;
using Protocols;

namespace StaticData
{
    [ProtoContract]
    public class FirstChargeRewardConf
    {
        [ProtoMember(1)]
        public int ActivityId;

        [ProtoMember(2)]
        public DateTime BeginTime;

        [ProtoMember(3)]
        public DateTime EndTime;

        [ProtoMember(4)]
        public string Icon;

        [ProtoMember(5)]
        public string slogan;

        [ProtoMember(6)]
        public string RewardResource;

        [ProtoMember(7)]
        public string MaleRewardItem;

        [ProtoMember(8)]
        public string FemaleRewardItem;

        /// <summary>
        /// Passes both item strings to RewardItem.CreateAndFill and returns the new RewardItem; the
        /// result is not stored on this object.
        /// </summary>
        public RewardItem OnInit()
        {
            return RewardItem.CreateAndFill(MaleRewardItem, FemaleRewardItem);
        }
    }
}
