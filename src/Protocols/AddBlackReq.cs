using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class AddBlackReq : ProtoBody
    {
    }
}
