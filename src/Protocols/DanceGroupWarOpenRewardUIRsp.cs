using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupWarOpenRewardUIRsp : ProtoBody
    {
    }
}
