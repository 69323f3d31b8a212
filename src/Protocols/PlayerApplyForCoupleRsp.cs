using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerApplyForCoupleRsp : ProtoBody
    {
    }
}
