using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityCrazyInfoReq : ProtoBody
    {
    }
}
