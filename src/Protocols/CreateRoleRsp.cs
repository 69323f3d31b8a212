/*
 * Reply holding an ErrorID and a RoleInfo4ClientChosen, as protobuf fields 1 and 2.
 */
using ProtoBuf;
using Protocols.Error;

namespace Protocols
{
    [ProtoContract]
    public class CreateRoleRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID errorCode;
        [ProtoMember(2)]
        public RoleInfo4ClientChosen roleInfo;
    }
}
