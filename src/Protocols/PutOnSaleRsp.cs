/*
 * Put-on-sale reply with no fields, so its body is empty.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PutOnSaleRsp : ProtoBody
    {
    }
}
