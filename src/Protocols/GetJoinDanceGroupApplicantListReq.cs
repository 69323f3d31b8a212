using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetJoinDanceGroupApplicantListReq : ProtoBody
    {
    }
}
