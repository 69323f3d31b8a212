/*
 * Ranking entry pairing a player's base info with a wish star count.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class WishStarRanking
    {
        [ProtoMember(1)]
        public PlayerBaseInfo playerInfo;

        [ProtoMember(2)]
        public int wishStar;
    }
}
