using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class CloseDancePositionReq : ProtoBody
    {
    }
}
