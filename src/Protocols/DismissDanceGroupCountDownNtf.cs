using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DismissDanceGroupCountDownNtf : ProtoBody
    {
    }
}
