/*
 * Declares no members; only the message type is sent, with an empty body.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class RoleListNtf : ProtoBody
    {
    }
}
