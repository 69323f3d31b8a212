using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DrawDGActivityMissionRewardRsp : ProtoBody
    {
        [ProtoMember(21)]
        public ErrorID Error;
    }
}
