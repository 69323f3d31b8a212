/*
 * Response listing applied groups, with two byte counters that each hold 0 to 255; AppliedList is
 * null when no entries arrive.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetDanceGroupInfoAppliedListRsp : ProtoBody
    {
        [ProtoMember(1)]
        public List<DanceGroupInfoApplied> AppliedList;
        [ProtoMember(2)]
        public byte AppliedCount;
        [ProtoMember(3)]
        public byte AvailableCount;
    }
}
