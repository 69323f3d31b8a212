using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityScrapeOpenUIRsp : ProtoBody
    {
    }
}
