using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class NearbyRoleInfoRsp : ProtoBody
    {
        [ProtoMember(21)]
        public List<NearbyRoleInfo> listRole;
    }
}
