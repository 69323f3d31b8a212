using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceSceneBriefInfoNtf : ProtoBody
    {
    }
}
