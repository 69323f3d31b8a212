/*
 * Protobuf message body holding an error code together with a nested PlayerJoinSceneReq message.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerJoinSceneReqFailRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID errorCode;

        [ProtoMember(2)]
        public PlayerJoinSceneReq req;
    }
}
