/*
 * Protobuf message body reporting only the failure's ErrorID.
 */
using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class RemoveFriendFailRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID error;
    }
}
