using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class UpdateDanceGroupInfoNtf : ProtoBody
    {
    }
}
