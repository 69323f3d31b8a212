using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetCoupleInfoReq : ProtoBody
    {
    }
}
