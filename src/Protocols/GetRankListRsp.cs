using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetRankListRsp : ProtoBody
    {
    }
}
