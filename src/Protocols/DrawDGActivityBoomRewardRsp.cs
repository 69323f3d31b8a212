using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DrawDGActivityBoomRewardRsp : ProtoBody
    {
        [ProtoMember(21)]
        public ErrorID Error;
    }
}
