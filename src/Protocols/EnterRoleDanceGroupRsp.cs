using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class EnterRoleDanceGroupRsp : ProtoBody
    {
        [ProtoMember(21)]
        public ErrorID Error;
    }
}
