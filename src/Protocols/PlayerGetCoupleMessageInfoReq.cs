using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetCoupleMessageInfoReq : ProtoBody
    {
    }
}
