using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupWarOpenStageInfoUIReq : ProtoBody
    {
    }
}
