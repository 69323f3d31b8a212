/*
 * listRole has no initializer, so an empty reply leaves it null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class NearbyRoleInfoRsp : ProtoBody
    {
        [ProtoMember(1)]
        public List<NearbyRoleInfo> listRole;
    }
}
