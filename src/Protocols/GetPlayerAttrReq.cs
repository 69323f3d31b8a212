/*
 * Protobuf request for one player's attributes, with an integer useType.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetPlayerAttrReq : ProtoBody
    {
        [ProtoMember(1)]
        public ulong playerId;

        [ProtoMember(2)]
        public int useType;
    }
}
