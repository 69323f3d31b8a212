/*
 * Pull-off-sale request with no fields, so it serializes to nothing.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PullOffSaleReq : ProtoBody
    {
    }
}
