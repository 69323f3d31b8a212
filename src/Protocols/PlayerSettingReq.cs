/*
 * Protobuf message body choosing one EPlayerSettingType and an isOpen byte for it.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerSettingReq : ProtoBody
    {
        [ProtoMember(1)]
        public EPlayerSettingType settingType;

        [ProtoMember(2)]
        public byte isOpen;
    }
}
