/*
 * Empty protobuf contract that acts purely as a typed marker message.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class RoleListReq : ProtoBody
    {
    }
}
