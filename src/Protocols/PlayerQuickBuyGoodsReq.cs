/*
 * Protobuf message body whose only field is a single int id.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerQuickBuyGoodsReq : ProtoBody
    {
        [ProtoMember(1)]
        public int id;
    }
}
