/*
 * Asks for a rank list, keyed by dance mode as tag 1 and song id as tag 2.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetSongScoreRankListReq : ProtoBody
    {
        [ProtoMember(1)]
        public EDanceMode mode;

        [ProtoMember(2)]
        public int songId;
    }
}
