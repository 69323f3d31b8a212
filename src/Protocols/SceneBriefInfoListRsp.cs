/*
 * Protobuf message body returning a lobby scene type, the current page index, the total page count
 * and that page's list of SceneBriefInfoNtf entries.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SceneBriefInfoListRsp : ProtoBody
    {
        [ProtoMember(1)]
        public int lobbySceneType;

        [ProtoMember(2)]
        public int curPageIndex;

        [ProtoMember(3)]
        public int totalPageCount;

        [ProtoMember(4)]
        public List<SceneBriefInfoNtf> listSceneInfo = new List<SceneBriefInfoNtf>();
    }
}
