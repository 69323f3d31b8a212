using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetDanceGroupInfoAppliedListRsp : ProtoBody
    {
        [ProtoMember(1)]
        public List<DanceGroupInfoApplied> AppliedList = new List<DanceGroupInfoApplied>();
        [ProtoMember(2)]
        public byte AppliedCount;
        [ProtoMember(3)]
        public byte AvailableCount;
    }
}
