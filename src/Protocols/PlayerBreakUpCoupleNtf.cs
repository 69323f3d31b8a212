using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerBreakUpCoupleNtf : ProtoBody
    {
    }
}
