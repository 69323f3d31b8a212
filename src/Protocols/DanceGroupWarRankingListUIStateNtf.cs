using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupWarRankingListUIStateNtf : ProtoBody
    {
    }
}
