using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class MemberAuthorityChangedNtf : ProtoBody
    {
        [ProtoMember(21)]
        public List<EDGJobAuthority> AuthorityList;
    }
}
