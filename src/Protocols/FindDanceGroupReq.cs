using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class FindDanceGroupReq : ProtoBody
    {
    }
}
