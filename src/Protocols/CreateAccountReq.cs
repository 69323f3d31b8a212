/*
 * Account creation request: account and password strings plus a ushort platform type, fields 1 to
 * 3.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class CreateAccountReq : ProtoBody
    {
        [ProtoMember(1)]
        public string account;
        [ProtoMember(2)]
        public string password;
        [ProtoMember(3)]
        public ushort platformType;
    }
}
