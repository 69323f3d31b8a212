/*
 * Protobuf message body requesting one page number with a list of SceneListFilterCond filters,
 * empty by default.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SceneBriefInfoListReq : ProtoBody
    {
        [ProtoMember(1)]
        public int page;

        [ProtoMember(2)]
        public List<SceneListFilterCond> listConds = new List<SceneListFilterCond>();
    }
}
