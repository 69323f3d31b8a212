using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupWarMainUIStateNtf : ProtoBody
    {
        [ProtoMember(21)]
        public List<StageIconInfo> stageIconInfos;
    }
}
