using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerApplyJoinDanceGroupRsp : ProtoBody
    {
    }
}
