using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ApproveJoinDanceGroupApplyRsp : ProtoBody
    {
    }
}
