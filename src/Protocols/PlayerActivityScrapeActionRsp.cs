using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityScrapeActionRsp : ProtoBody
    {
    }
}
