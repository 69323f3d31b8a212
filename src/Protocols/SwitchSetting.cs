/*
 * Six on/off feature switches, carried inside SystemSettingNtf: VIP, world map, gift code, player,
 * share and wish.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SwitchSetting
    {
        [ProtoMember(1)]
        public bool VIPSetting;
        [ProtoMember(2)]
        public bool WorldMapSetting;
        [ProtoMember(3)]
        public bool giftCodeSetting;
        [ProtoMember(4)]
        public bool playerSetting;
        [ProtoMember(5)]
        public bool shareSetting;
        [ProtoMember(6)]
        public bool wishSetting;
    }
}
