/*
 * Notification pairing a player id with an integer state value.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerChangeStateInSceneNtf : ProtoBody
    {
        [ProtoMember(1)]
        public ulong playerId;

        [ProtoMember(2)]
        public int state;
    }
}
