using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DrawDGActivityMissionRewardRsp : ProtoBody
    {
    }
}
