/*
 * Protobuf reply with one page of DanceGroupOverallInfoBody entries, the page index and page count
 * as shorts, a highlighted group id, and applied and still-available application counts.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetDanceGroupListPagingInfoRsp : ProtoBody
    {
        [ProtoMember(1)]
        public short CurPageIndex;
        [ProtoMember(2)]
        public short PageIndexCount;
        [ProtoMember(3)]
        public List<DanceGroupOverallInfoBody> DanceGroupSet = new List<DanceGroupOverallInfoBody>();
        [ProtoMember(4)]
        public uint HighlightGroupId;
        [ProtoMember(5)]
        public int AppliedGroupCount;
        [ProtoMember(6)]
        public int ApplyingGroupAvailableCount;
    }
}
