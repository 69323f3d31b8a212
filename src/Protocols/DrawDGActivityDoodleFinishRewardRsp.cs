using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DrawDGActivityDoodleFinishRewardRsp : ProtoBody
    {
    }
}
