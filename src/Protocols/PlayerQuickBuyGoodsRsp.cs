/*
 * Protobuf message body whose single field is the ErrorID outcome.
 */
using ProtoBuf;
using Protocols.Error;

namespace Protocols
{
    [ProtoContract]
    public class PlayerQuickBuyGoodsRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID error;
    }
}
