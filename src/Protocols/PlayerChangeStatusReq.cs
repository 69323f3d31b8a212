/*
 * Request naming a target player id and an integer status.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerChangeStatusReq : ProtoBody
    {
        [ProtoMember(1)]
        public ulong targetPlayerId;

        [ProtoMember(2)]
        public int status;
    }
}
