/*
 * ModeRoundInfo subtype recording an EBeatupOpera value, an ending ERoundRank and an int
 * midRankCount, as fields 1 to 3.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class BeatupModeRoundInfo : ModeRoundInfo
    {
        [ProtoMember(1)]
        public EBeatupOpera opera;

        [ProtoMember(2)]
        public ERoundRank endRank;

        [ProtoMember(3)]
        public int midRankCount;
    }
}
