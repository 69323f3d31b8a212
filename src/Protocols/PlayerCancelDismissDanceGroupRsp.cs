using Protocols.Error;
using ProtoBuf;
using Protocols.Error;

namespace Protocols
{
    [ProtoContract]
    public class PlayerCancelDismissDanceGroupRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID Error;
    }
}
