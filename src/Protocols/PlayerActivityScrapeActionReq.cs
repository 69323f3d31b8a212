using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityScrapeActionReq : ProtoBody
    {
    }
}
