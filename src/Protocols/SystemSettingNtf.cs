/*
 * Bundle of server settings in one notice: item, chat, couple, scene, wish, VIP item, switch and
 * loading-ad settings, each a nested message that stays null when omitted.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SystemSettingNtf : ProtoBody
    {
        [ProtoMember(1)]
        public ItemSetting itemSetting;
        [ProtoMember(2)]
        public ChatSetting chatSetting;
        [ProtoMember(3)]
        public CoupleSetting coupleSetting;
        [ProtoMember(4)]
        public SceneSetting sceneSetting;
        [ProtoMember(5)]
        public WishSetting wishSetting;
        [ProtoMember(6)]
        public VipItemSetting vipItemSetting;
        [ProtoMember(7)]
        public SwitchSetting switchSetting;
        [ProtoMember(8)]
        public LoadADSetting loadingAD;
    }
}
