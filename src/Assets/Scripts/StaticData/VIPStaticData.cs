/*
 * Protobuf-serializable, read-only records for static game configuration. One record is a VIP
 * level's threshold, discounts, rewards and feature toggles; the other is a special fairy gift's
 * display data. Fields are set only when the serializer fills them, by member tag, through the
 * parameterless constructor. The tag numbers, not the field order, fix the wire format.
 */
using ProtoBuf;
namespace StaticData
{
    [ProtoContract]
    public class VIPStaticData
    {
        [ProtoMember(1)]
        public readonly int VipLevel;
        [ProtoMember(2)]
        public readonly long VipExp;
        [ProtoMember(3)]
        public readonly long VipExpPerLevel;
        [ProtoMember(4)]
        public readonly int VipDiscountLimit;   //  元宝折扣上限
        [ProtoMember(5)]
        public readonly float VipDiscount;  // 元宝折扣
        [ProtoMember(6)]
        public readonly string VipSignColor;   // VIP颜色
        [ProtoMember(7)]
        public readonly string VipLevelupRewardMale; // 男升级奖励
        [ProtoMember(8)]
        public readonly string VipLevelupRewardFemale; // 女升级奖励
        [ProtoMember(9)]
        public readonly string VipDailyRewardMale; // 男每日领取奖励
        [ProtoMember(10)]
        public readonly string VipDailyRewardFemale; // 女每日领取奖励
        [ProtoMember(11)]
        public readonly byte VipElfOn;  // 小精灵点击特效功能
        [ProtoMember(12)]
        public readonly byte VipGoodsLeadUp;    // 自动补充体力、金币
        [ProtoMember(13)]
        public readonly byte VipAnnouncement;   // 恶趣味公告
        [ProtoMember(14)]
        public readonly byte VipKickout;    // 挤掉在线玩家
        [ProtoMember(15)]
        public readonly float VipExpPlus; // 经验加成
        [ProtoMember(16)]
        public readonly int VipgamblingExtraTimes;  //  赌坊次数
        [ProtoMember(17)]
        public readonly int VipLevelUpAnnouncement; // 升级公告
        [ProtoMember(18)]
        public readonly int VipTurntablePoint;  // 转盘积分
        [ProtoMember(19)]
        public readonly int VipWishPoolExtraTimes;  // 祈愿池次数
        [ProtoMember(20)]
        public readonly float VipDanceIntimacyReward; // 舞会亲密度加成
        [ProtoMember(21)]
        public readonly int VipDanceGroupGraffitiExtraTimes; // 舞会涂鸦次数
        [ProtoMember(22)]
        public readonly float VipKeepDanceGroupPoint; // 保留星愿碎片, 百分比
        [ProtoMember(23)]
        public readonly float VipElfSecretaryDiscountLimit; // 精灵秘书使用元宝折扣上限, 百分比
        [ProtoMember(24)]
        public readonly float VipWishAddIntimacy;   // 祈愿成功增加亲密度, 百分比
        [ProtoMember(25)]
        public readonly float VipDanceGroupShopDiscount;    // 舞会店铺折扣, 百分比
        [ProtoMember(26)]
        public readonly float VipDanceGroupDevoteAddition;  // 舞会晚会贡献度增益, 百分比
        [ProtoMember(27)]
        public readonly string Advertisement1;  // 广告1
        [ProtoMember(28)]
        public readonly string Advertisement2;  // 广告2
        [ProtoMember(29)]
        public readonly string Advertisement3;  // 广告3

        /// <summary>
        /// The parameterless constructor lets protobuf-net create the object before it assigns the
        /// readonly fields by tag.
        /// </summary>
        public VIPStaticData() { }
    }

    [ProtoContract]
    public class SpecialFairy
    {
        [ProtoMember(1)]
        public readonly int Id;      //礼物id
        [ProtoMember(2)]
        public readonly int SpecialFairyID;   //精灵id
        [ProtoMember(3)]
        public readonly string SpecialFairyAD;//展示动画
        [ProtoMember(4)]
        public readonly string Desc;     //描述文本
    }
}
