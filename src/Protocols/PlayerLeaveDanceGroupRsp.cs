using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerLeaveDanceGroupRsp : ProtoBody
    {
        [ProtoMember(21)]
        public ErrorID Error;
    }
}
