using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerBlessForCoupleRsp : ProtoBody
    {
    }
}
