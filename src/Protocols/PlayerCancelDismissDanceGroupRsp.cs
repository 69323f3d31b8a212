/*
 * Response carrying only an ErrorID, named Error.
 */
using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerCancelDismissDanceGroupRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID Error;
    }
}
