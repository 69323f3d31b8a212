using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupWarStageInfoUIStateNtf : ProtoBody
    {
    }
}
