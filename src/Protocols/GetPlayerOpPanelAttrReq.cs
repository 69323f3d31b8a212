/*
 * Protobuf request naming one player by a ulong playerId.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetPlayerOpPanelAttrReq : ProtoBody
    {
        [ProtoMember(1)]
        public ulong playerId;
    }
}
