/*
 * Protobuf reply that carries only an ErrorID for entering a group.
 */
using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class EnterRoleDanceGroupRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID Error;
    }
}
