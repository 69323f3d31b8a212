/*
 * Protobuf message body carrying only the id of the kicked player.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerIsKickedInSceneNtf : ProtoBody
    {
        [ProtoMember(1)]
        public ulong kickedPlayerId;
    }
}
