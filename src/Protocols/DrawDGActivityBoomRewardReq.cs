using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DrawDGActivityBoomRewardReq : ProtoBody
    {
    }
}
