/*
 * Protobuf message body pairing an ErrorID result with an unsigned 64-bit id.
 */
using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerKickDanceGroupMemberRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID Error;
        [ProtoMember(2)]
        public ulong id;
    }
}
