using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SceneBriefInfoNtf : ProtoBody
    {
    }
}
