using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGiftRewardRsp : ProtoBody
    {
    }
}
