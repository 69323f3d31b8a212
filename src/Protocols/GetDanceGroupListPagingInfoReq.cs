using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetDanceGroupListPagingInfoReq : ProtoBody
    {
    }
}
