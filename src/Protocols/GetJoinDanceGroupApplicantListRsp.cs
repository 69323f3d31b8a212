using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetJoinDanceGroupApplicantListRsp : ProtoBody
    {
    }
}
