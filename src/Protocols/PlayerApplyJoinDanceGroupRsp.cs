/*
 * Response pairing an ErrorID, named Error here, with the unsigned group id.
 */
using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerApplyJoinDanceGroupRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID Error;
        [ProtoMember(2)]
        public uint GroupId;
    }
}
