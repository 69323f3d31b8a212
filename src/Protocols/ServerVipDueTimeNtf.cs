using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ServerVipDueTimeNtf : ProtoBody
    {
    }
}
