/*
 * Protobuf message body returning a scene type, a status and the scene's full detail info.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerJoinSceneRsp : ProtoBody
    {
        [ProtoMember(1)]
        public int sceneType;

        [ProtoMember(2)]
        public int status;

        [ProtoMember(3)]
        public SceneDetailInfo sceneInfo;
    }
}
