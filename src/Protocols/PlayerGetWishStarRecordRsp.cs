using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetWishStarRecordRsp : ProtoBody
    {
    }
}
