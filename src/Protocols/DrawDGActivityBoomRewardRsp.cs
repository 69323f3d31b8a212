using Protocols.Error;
using ProtoBuf;
using Protocols.Error;

namespace Protocols
{
    [ProtoContract]
    public class DrawDGActivityBoomRewardRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID Error;
    }
}
