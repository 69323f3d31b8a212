using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityCrazyInfoRsp : ProtoBody
    {
    }
}
