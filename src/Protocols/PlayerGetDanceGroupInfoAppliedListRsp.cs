using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetDanceGroupInfoAppliedListRsp : ProtoBody
    {
        [ProtoMember(21)]
        public List<DanceGroupInfoApplied> AppliedList;
        [ProtoMember(22)]
        public byte AppliedCount;
        [ProtoMember(23)]
        public byte AvailableCount;
    }
}
