using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerAnswerApplyForCoupleRsp : ProtoBody
    {
    }
}
