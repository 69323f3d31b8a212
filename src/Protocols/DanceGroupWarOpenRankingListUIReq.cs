using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupWarOpenRankingListUIReq : ProtoBody
    {
    }
}
