using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerBreakUpCoupleRsp : ProtoBody
    {
    }
}
