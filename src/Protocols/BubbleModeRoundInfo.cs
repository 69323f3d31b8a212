/*
 * ModeRoundInfo subtype with the same field layout as the Beatup one, but holding an EBubbleOpera
 * value as field 1.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class BubbleModeRoundInfo : ModeRoundInfo
    {
        [ProtoMember(1)]
        public EBubbleOpera opera;

        [ProtoMember(2)]
        public ERoundRank endRank;

        [ProtoMember(3)]
        public int midRankCount;
    }
}
