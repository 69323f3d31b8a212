/*
 * Request naming a dance group by its unsigned GroupId.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerCancelDismissDanceGroupReq : ProtoBody
    {
        [ProtoMember(1)]
        public uint GroupId;
    }
}
