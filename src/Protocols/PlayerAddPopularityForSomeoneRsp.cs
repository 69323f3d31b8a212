using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerAddPopularityForSomeoneRsp : ProtoBody
    {
    }
}
