using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGiftRewardReq : ProtoBody
    {
    }
}
