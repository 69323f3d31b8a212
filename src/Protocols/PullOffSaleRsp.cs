/*
 * Pull-off-sale reply with no fields, so its body is empty.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PullOffSaleRsp : ProtoBody
    {
    }
}
