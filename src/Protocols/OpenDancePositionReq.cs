using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class OpenDancePositionReq : ProtoBody
    {
    }
}
