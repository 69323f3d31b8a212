/*
 * Item get request contract that declares no protobuf members of its own.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ItemGetReq : ProtoBody
    {
    }
}
