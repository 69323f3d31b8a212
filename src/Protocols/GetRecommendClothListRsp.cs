using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetRecommendClothListRsp : ProtoBody
    {
    }
}
