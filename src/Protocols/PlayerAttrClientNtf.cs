using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerAttrClientNtf : ProtoBody
    {
    }
}
