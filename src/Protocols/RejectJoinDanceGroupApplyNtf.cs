using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class RejectJoinDanceGroupApplyNtf : ProtoBody
    {
    }
}
