/*
 * Sends a list of user strings to look up; the list is initialized empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class NearbyRoleInfoReq : ProtoBody
    {
        [ProtoMember(1)]
        public List<string> listUser = new List<string>();
    }
}
