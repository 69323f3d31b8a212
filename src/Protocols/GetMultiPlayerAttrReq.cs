/*
 * Protobuf request listing player ids, with one integer useType for the whole request.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetMultiPlayerAttrReq : ProtoBody
    {
        [ProtoMember(1)]
        public List<ulong> listPlayerId = new List<ulong>();

        [ProtoMember(2)]
        public int useType;
    }
}
