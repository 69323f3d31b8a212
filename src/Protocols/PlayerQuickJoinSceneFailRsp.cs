/*
 * Protobuf message body holding just the error code of the failure.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerQuickJoinSceneFailRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID error;
    }
}
