using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DrawDGActivityBoomRewardRsp : ProtoBody
    {
    }
}
