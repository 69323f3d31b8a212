using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityDailyActivityStateNtf : ProtoBody
    {
    }
}
