using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerShareRsp : ProtoBody
    {
    }
}
