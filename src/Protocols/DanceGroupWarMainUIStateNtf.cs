/*
 * Main UI state: a stage icon list, null when none are sent since it has no initializer, and a
 * WarMainUIDGBaseInfo.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupWarMainUIStateNtf : ProtoBody
    {
        [ProtoMember(1)]
        public List<StageIconInfo> stageIconInfos;
        [ProtoMember(2)]
        public WarMainUIDGBaseInfo dgBaseInfo;
    }
}
