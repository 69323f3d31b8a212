/*
 * AuthorityList has no initializer, so a list sent empty comes back as null after deserialization.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class MemberAuthorityChangedNtf : ProtoBody
    {
        [ProtoMember(1)]
        public List<EDGJobAuthority> AuthorityList;
    }
}
