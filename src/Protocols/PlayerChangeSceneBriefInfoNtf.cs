using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerChangeSceneBriefInfoNtf : ProtoBody
    {
    }
}
