/*
 * Protobuf message body carrying only a single player id.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class RemoveFriendNtf : ProtoBody
    {
        [ProtoMember(1)]
        public ulong playerId;
    }
}
