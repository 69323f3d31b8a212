/*
 * Protobuf message body pairing a scene id with one player's detailed scene info.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerJoinSceneNtf : ProtoBody
    {
        [ProtoMember(1)]
        public int sceneId;

        [ProtoMember(2)]
        public ScenePlayerDetailInfo playerInfo;
    }
}
