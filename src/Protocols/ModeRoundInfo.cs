/*
 * Base round-result contract; protobuf-net encodes its four subtypes through include tags 100 to
 * 103, kept apart from rank's tag 1.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    [ProtoInclude(100, typeof(AuditionModeRoundInfo))]
    [ProtoInclude(101, typeof(BubbleModeRoundInfo))]
    [ProtoInclude(102, typeof(KaraokeModeRoundInfo))]
    [ProtoInclude(103, typeof(BeatupModeRoundInfo))]
    public class ModeRoundInfo
    {
        [ProtoMember(1)]
        public ERoundRank rank;
    }
}
