using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupCommonConfigInfoNtf : ProtoBody
    {
    }
}
