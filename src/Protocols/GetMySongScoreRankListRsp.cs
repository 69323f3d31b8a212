using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetMySongScoreRankListRsp : ProtoBody
    {
    }
}
