/*
 * Protobuf message body carrying a scene index and the device OS.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerTryJoinSceneReq : ProtoBody
    {
        [ProtoMember(1)]
        public int sceneIndex;

        [ProtoMember(2)]
        public EDeviceOS os;
    }
}
