using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class RemoveBlackReq : ProtoBody
    {
    }
}
