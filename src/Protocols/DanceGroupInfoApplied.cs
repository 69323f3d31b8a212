/*
 * Wraps a single DanceGroupBaseInfo as protobuf field 1.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupInfoApplied
    {
        [ProtoMember(1)]
        public DanceGroupBaseInfo danceGroupInfo;
    }
}
