using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetRoleDanceGroupInfoRsp : ProtoBody
    {
        [ProtoMember(21)]
        public DGMemberInfo MemberInfo;
        [ProtoMember(22)]
        public int DismissLeftTime;
    }
}
