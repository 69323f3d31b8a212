/*
 * Protobuf message body whose only field is the ErrorID result.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerTryJoinSceneRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID error;
    }
}
