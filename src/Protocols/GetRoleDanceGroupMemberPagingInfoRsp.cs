using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetRoleDanceGroupMemberPagingInfoRsp : ProtoBody
    {
    }
}
