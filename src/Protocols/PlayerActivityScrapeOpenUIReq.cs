using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityScrapeOpenUIReq : ProtoBody
    {
    }
}
