using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetRankListReq : ProtoBody
    {
    }
}
