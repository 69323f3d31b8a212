using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetCoupleMessageInfoRsp : ProtoBody
    {
    }
}
