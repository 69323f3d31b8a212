using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class RemoveBlackRsp : ProtoBody
    {
    }
}
