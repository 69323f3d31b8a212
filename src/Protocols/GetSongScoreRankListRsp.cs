using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetSongScoreRankListRsp : ProtoBody
    {
    }
}
