/*
 * Protobuf reply mapping each member type to a boolean reward state, plus a list of StaticData
 * member entries; both start empty rather than null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetMomoMemberStateRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Dictionary<EMomoMemberType, bool> m_rewardStateMap = new Dictionary<EMomoMemberType, bool>();

        [ProtoMember(2)]
        public List<StaticData.MomoMemberStaticData> m_rewardInfoList = new List<StaticData.MomoMemberStaticData>();
    }
}
