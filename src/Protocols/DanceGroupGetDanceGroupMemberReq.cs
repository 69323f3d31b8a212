/*
 * Request type that declares no fields of its own beyond ProtoBody.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupGetDanceGroupMemberReq : ProtoBody
    {
    }
}
