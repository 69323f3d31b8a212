using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DrawDGActivityMissionRewardReq : ProtoBody
    {
    }
}
