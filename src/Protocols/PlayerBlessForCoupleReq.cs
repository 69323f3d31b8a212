using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerBlessForCoupleReq : ProtoBody
    {
    }
}
