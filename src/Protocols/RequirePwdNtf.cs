using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class RequirePwdNtf : ProtoBody
    {
    }
}
