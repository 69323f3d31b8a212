/*
 * Embeds the full request as tag 1, so each rank list arrives together with the mode and song it
 * belongs to.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetSongScoreRankListRsp : ProtoBody
    {
        [ProtoMember(1)]
        public GetSongScoreRankListReq req;

        [ProtoMember(2)]
        public List<SongScoreRankInfo> rankList = new List<SongScoreRankInfo>();
    }
}
