using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerApplyForMarryNtf : ProtoBody
    {
    }
}
