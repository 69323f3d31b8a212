using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerStartFailRsp : ProtoBody
    {
    }
}
