using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class AddBlackRsp : ProtoBody
    {
    }
}
