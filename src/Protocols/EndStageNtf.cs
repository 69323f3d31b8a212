using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class EndStageNtf : ProtoBody
    {
    }
}
