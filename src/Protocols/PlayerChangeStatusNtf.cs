using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerChangeStatusNtf : ProtoBody
    {
    }
}
