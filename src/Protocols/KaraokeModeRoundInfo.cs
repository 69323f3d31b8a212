/*
 * Karaoke subtype of ModeRoundInfo that adds opera, end rank and mid-rank count to the inherited
 * rank; its tags 1 to 3 sit inside the subtype message.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class KaraokeModeRoundInfo : ModeRoundInfo
    {
        [ProtoMember(1)]
        public EKaraokeOpera opera;

        [ProtoMember(2)]
        public ERoundRank endRank;

        [ProtoMember(3)]
        public int midRankCount;
    }
}
