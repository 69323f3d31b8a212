/*
 * Protobuf reply with an ErrorID and the ids reported as deleted, which arrive null when none are
 * sent.
 */
using ProtoBuf;
using Protocols.Error;

namespace Protocols
{
    [ProtoContract]
    public class DeleteMailRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID error;
        [ProtoMember(2)]
        public long[] succeededMailItemIds;
    }
}
