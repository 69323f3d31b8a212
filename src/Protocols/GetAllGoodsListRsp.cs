using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetAllGoodsListRsp : ProtoBody
    {
    }
}
