/*
 * Protobuf message body carrying only the id of the dance group.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerLeaveDanceGroupReq : ProtoBody
    {
        [ProtoMember(1)]
        public uint GroupId;
    }
}
