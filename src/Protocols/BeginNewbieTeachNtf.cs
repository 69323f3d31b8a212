using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class BeginNewbieTeachNtf : ProtoBody
    {
    }
}
