using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerCheckGetRewardReq : ProtoBody
    {
    }
}
