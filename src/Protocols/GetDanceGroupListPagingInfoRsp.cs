using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetDanceGroupListPagingInfoRsp : ProtoBody
    {
    }
}
