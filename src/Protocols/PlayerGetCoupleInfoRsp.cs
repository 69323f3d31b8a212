using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetCoupleInfoRsp : ProtoBody
    {
    }
}
