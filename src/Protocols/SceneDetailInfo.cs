/*
 * Protobuf contract joining a scene's brief info with a list of its players' detail info,
 * initialized empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SceneDetailInfo
    {
        [ProtoMember(1)]
        public SceneBriefInfoNtf briefInfo;

        [ProtoMember(2)]
        public List<ScenePlayerDetailInfo> listPlayerInfo = new List<ScenePlayerDetailInfo>();
    }
}
