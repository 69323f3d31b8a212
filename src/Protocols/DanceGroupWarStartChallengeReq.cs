/*
 * Protobuf request naming a role by roleId and a stage by StageId.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupWarStartChallengeReq : ProtoBody
    {
        [ProtoMember(1)]
        public ulong roleId;
        [ProtoMember(2)]
        public int StageId;
    }
}
