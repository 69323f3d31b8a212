using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerAnswerApplyForCoupleReq : ProtoBody
    {
    }
}
