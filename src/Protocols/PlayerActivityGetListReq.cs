/*
 * Activity list request contract that adds no serialized fields of its own.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityGetListReq : ProtoBody
    {
    }
}
