/*
 * Item ids for the week, month and quarter VIP items, carried inside SystemSettingNtf.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class VipItemSetting
    {
        [ProtoMember(1)]
        public int weekItemId;
        [ProtoMember(2)]
        public int monthItemId;
        [ProtoMember(3)]
        public int quarterItemId;
    }
}
