/*
 * Protobuf message body for joining a scene: scene type and id, a password string, a status and
 * the device OS.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerJoinSceneReq : ProtoBody
    {
        [ProtoMember(1)]
        public int sceneType;

        [ProtoMember(2)]
        public int sceneId;

        [ProtoMember(3)]
        public string password;

        [ProtoMember(4)]
        public int status;

        [ProtoMember(5)]
        public EDeviceOS os;
    }
}
