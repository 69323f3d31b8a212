using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetSongScoreRankListReq : ProtoBody
    {
    }
}
