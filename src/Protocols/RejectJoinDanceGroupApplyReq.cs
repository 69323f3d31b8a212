using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class RejectJoinDanceGroupApplyReq : ProtoBody
    {
    }
}
