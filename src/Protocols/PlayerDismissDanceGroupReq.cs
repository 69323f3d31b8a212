/*
 * Request naming a group by its unsigned GroupId.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerDismissDanceGroupReq : ProtoBody
    {
        [ProtoMember(1)]
        public uint GroupId;
    }
}
