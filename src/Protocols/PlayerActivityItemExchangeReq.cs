/*
 * Item exchange request contract that declares no protobuf members at all.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityItemExchangeReq : ProtoBody
    {
    }
}
