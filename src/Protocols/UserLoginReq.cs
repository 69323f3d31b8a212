/*
 * Login request: account, password, a puid string, an unsigned short platform type, device OS,
 * channel name and phone model name.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class UserLoginReq : ProtoBody
    {
        [ProtoMember(1)]
        public string account;
        [ProtoMember(2)]
        public string password;
        [ProtoMember(3)]
        public string puid;
        [ProtoMember(4)]
        public ushort platformType;
        [ProtoMember(5)]
        public EDeviceOS os;
        [ProtoMember(6)]
        public string ChannelName;
        [ProtoMember(7)]
        public string PhoneModelName;
    }
}
