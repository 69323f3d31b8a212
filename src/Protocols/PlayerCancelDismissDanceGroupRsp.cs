using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerCancelDismissDanceGroupRsp : ProtoBody
    {
        [ProtoMember(21)]
        public ErrorID Error;
    }
}
