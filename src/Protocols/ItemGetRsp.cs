/*
 * Reply contract with no members, so it transfers no field values.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ItemGetRsp : ProtoBody
    {
    }
}
