using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerCheckGetRewardRsp : ProtoBody
    {
    }
}
