/*
 * Reply with no fields; only the type is sent.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SystemGiveGoodsRsp : ProtoBody
    {
    }
}
