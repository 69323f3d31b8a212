using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetWishStarRecordReq : ProtoBody
    {
    }
}
