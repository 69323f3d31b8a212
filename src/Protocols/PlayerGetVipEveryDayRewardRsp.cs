using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetVipEveryDayRewardRsp : ProtoBody
    {
    }
}
