/*
 * Empty request that declares no fields.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetDanceGroupInfoAppliedListReq : ProtoBody
    {
    }
}
