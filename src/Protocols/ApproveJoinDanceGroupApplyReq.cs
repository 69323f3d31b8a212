using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ApproveJoinDanceGroupApplyReq : ProtoBody
    {
    }
}
