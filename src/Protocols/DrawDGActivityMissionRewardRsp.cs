using Protocols.Error;
using ProtoBuf;
using Protocols.Error;

namespace Protocols
{
    [ProtoContract]
    public class DrawDGActivityMissionRewardRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID Error;
    }
}
