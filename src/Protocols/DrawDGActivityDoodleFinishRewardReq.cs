using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DrawDGActivityDoodleFinishRewardReq : ProtoBody
    {
    }
}
