using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerSendCoupleMessageInfoRsp : ProtoBody
    {
    }
}
