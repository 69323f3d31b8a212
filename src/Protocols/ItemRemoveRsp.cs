/*
 * Reply contract for item removal, which also carries no members of its own.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ItemRemoveRsp : ProtoBody
    {
    }
}
