/*
 * Protobuf message body whose only field is the failure's error code.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerKickPlayerInSceneFailRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID errorCode;
    }
}
