using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerShareReq : ProtoBody
    {
    }
}
