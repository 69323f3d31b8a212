using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerAddPopularityForSomeoneReq : ProtoBody
    {
    }
}
