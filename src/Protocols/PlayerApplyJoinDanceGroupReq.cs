using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerApplyJoinDanceGroupReq : ProtoBody
    {
    }
}
