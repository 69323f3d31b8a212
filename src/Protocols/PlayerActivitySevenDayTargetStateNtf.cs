using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivitySevenDayTargetStateNtf : ProtoBody
    {
    }
}
