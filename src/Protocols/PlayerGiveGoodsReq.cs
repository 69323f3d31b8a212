/*
 * Empty request body with no fields of its own.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGiveGoodsReq : ProtoBody
    {
    }
}
