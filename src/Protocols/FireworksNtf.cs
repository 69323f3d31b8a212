/*
 * Protobuf notification pairing a ulong player id with a FireworksReq.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class FireworksNtf : ProtoBody
    {
        [ProtoMember(1)]
        public ulong playerId;

        [ProtoMember(2)]
        public FireworksReq req;
    }
}
