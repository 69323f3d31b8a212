/*
 * Role summary keyed by a string userid and a ulong roleid; sex, isvip and viplevel are sent as
 * ints, not as enums or bools.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class NearbyRoleInfo
    {
        [ProtoMember(1)]
        public string userid;
        [ProtoMember(2)]
        public ulong roleid;
        [ProtoMember(3)]
        public string name;
        [ProtoMember(4)]
        public int level;
        [ProtoMember(5)]
        public int sex;
        [ProtoMember(6)]
        public int isvip;
        [ProtoMember(7)]
        public int viplevel;
        [ProtoMember(8)]
        public string headicon;
    }
}
