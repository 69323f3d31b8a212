/*
 * Item add request contract that declares no serialized members of its own.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ItemAddReq : ProtoBody
    {
    }
}
