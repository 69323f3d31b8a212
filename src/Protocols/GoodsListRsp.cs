/*
 * Reply contract that also declares no members, so it carries no payload of its own.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GoodsListRsp : ProtoBody
    {
    }
}
