using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DrawDGActivityDoodleFinishRewardRsp : ProtoBody
    {
        [ProtoMember(21)]
        public ErrorID Error;
    }
}
