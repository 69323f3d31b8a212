/*
 * Team notice listing the role ids in a team; the list starts empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class TeamStateNtf : ProtoBody
    {
        [ProtoMember(1)]
        public TeamId teamId;

        [ProtoMember(2)]
        public List<ulong> roleIds = new List<ulong>();
    }
}
