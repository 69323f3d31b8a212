using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PrepareStartNtf : ProtoBody
    {
    }
}
