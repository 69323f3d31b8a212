/*
 * Protobuf-serializable team result that holds only a TeamId.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class EndStageTeamInfo
    {
        [ProtoMember(1)]
        public TeamId teamId;
    }
}
