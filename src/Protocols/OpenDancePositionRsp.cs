using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class OpenDancePositionRsp : ProtoBody
    {
    }
}
