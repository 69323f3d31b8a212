/*
 * Team request: which team, which operation code, and the role id it acts on.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class TeamOperationReq : ProtoBody
    {
        [ProtoMember(1)]
        public TeamId teamId;

        [ProtoMember(2)]
        public TeamOpCode opCode;

        [ProtoMember(3)]
        public ulong roleId;
    }
}
