/*
 * Protobuf request identifying a player by a ulong playerId and a puid string.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetPlayerBaseInfoReq : ProtoBody
    {
        [ProtoMember(1)]
        public ulong playerId;

        [ProtoMember(2)]
        public string puid;
    }
}
