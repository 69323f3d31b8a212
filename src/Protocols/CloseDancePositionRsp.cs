using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class CloseDancePositionRsp : ProtoBody
    {
    }
}
