using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetRoleDanceGroupMemberPagingInfoReq : ProtoBody
    {
    }
}
