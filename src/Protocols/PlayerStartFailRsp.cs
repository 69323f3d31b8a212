/*
 * Protobuf message body reporting only the failure's ErrorID.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerStartFailRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID error;
    }
}
