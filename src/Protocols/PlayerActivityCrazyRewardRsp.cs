using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityCrazyRewardRsp : ProtoBody
    {
    }
}
