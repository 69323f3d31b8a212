using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerSendCoupleMessageInfoReq : ProtoBody
    {
    }
}
