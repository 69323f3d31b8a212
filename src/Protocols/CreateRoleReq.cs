/*
 * Role creation request: a role name, a birthday string, an int location, an ESex value, a head
 * icon string, a puName string and a SkinColour value, fields 1 to 7.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class CreateRoleReq : ProtoBody
    {
        [ProtoMember(1)]
        public string roleName;
        [ProtoMember(2)]
        public string birthday;
        [ProtoMember(3)]
        public int location;
        [ProtoMember(4)]
        public ESex sex;
        [ProtoMember(5)]
        public string headIcon;
        [ProtoMember(6)]
        public string puName;
        [ProtoMember(7)]
        public SkinColour skinColour;
    }
}
