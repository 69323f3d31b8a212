using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerApplyForCoupleNtf : ProtoBody
    {
    }
}
